/*
 * Serializable shop row with an id, the item on sale and an array of prices, each price being some
 * DungeonShopPrice subtype. Only the id is numeric, so the number accessors handle index 0 alone,
 * while Item and Prices move through Get and Set as objects. SetRepository stores the master
 * repository and then hands it to the item and to the price array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An item of the dungeon shop and the ways it can be paid for.
    /// </summary>
    public class DungeonShopMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int Id { get; set; }

        public RewardItem Item { get; set; }

        /// <summary>
        /// Elements are concrete subtypes of the abstract DungeonShopPrice, and each reports its
        /// own Discriminator.
        /// </summary>
        public DungeonShopPrice[] Prices { get; set; }

        public DungeonShopMaster(int id = default(int), RewardItem item = null, DungeonShopPrice[] prices = null)
        {
            this.Id = id;
            this.Item = item;
            this.Prices = prices;
        }

        static DungeonShopMaster()
        {
            TypeRepository.Register(
                typeof(DungeonShopMaster),
                new ComplexTypeInfo(
                    typeof(DungeonShopMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(RewardItem), "item", 1, false),
                        new RecordFieldInfo(typeof(DungeonShopPrice[]), "prices", 2, false),
                    },
                    1301348170,
                    () => new DungeonShopMaster(),
                    null));
        }

        /// <summary>
        /// Item and Prices are returned as references to the stored objects; any other index yields
        /// null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Item;
                case 2: return this.Prices;
                default: return null;
            }
        }

        /// <summary>
        /// Item and Prices have no numeric form, so only index 0 gives a value.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The cast requires a RewardItem or null; any other type throws
                // InvalidCastException.
                case 1: this.Item = (RewardItem)value; break;
                case 2: this.Prices = (DungeonShopPrice[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// Exposes the int id as an Identity through ToIdentity.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// The repository is stored first and then passed to Item and to the Prices array, each of
        /// which is skipped when null.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Item != null) this.Item.SetRepository(repository);
            if (this.Prices != null) this.Prices.SetRepository(repository);
        }
    }
}
