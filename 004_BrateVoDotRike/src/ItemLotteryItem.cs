/*
 * Pairs an item master id with an int probability. Both fields are numeric, so they can be read
 * and written either as objects or as Number by index, and they are registered with TypeRepository
 * in the static constructor. The stored repository lets the ItemMaster property turn the id into
 * the item master it names, so SetRepository has to run before that property is read.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An item of a lottery table, drawn with weight Probability.
    /// </summary>
    public class ItemLotteryItem : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int ItemMasterId { get; set; }

        public int Probability { get; set; }

        public ItemLotteryItem(int itemMasterId = default(int), int probability = default(int))
        {
            this.ItemMasterId = itemMasterId;
            this.Probability = probability;
        }

        static ItemLotteryItem()
        {
            TypeRepository.Register(
                typeof(ItemLotteryItem),
                new ComplexTypeInfo(
                    typeof(ItemLotteryItem),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "item_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "probability", 1, true),
                    },
                    1417021230,
                    () => new ItemLotteryItem(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ItemMasterId;
                case 1: return this.Probability;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ItemMasterId;
                case 1: return (Number)this.Probability;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Probability = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Both indexes go through Number's conversion to int, and indexes other than 0 and
                // 1 are ignored.
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Probability = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Nothing is forwarded here, because the two fields are plain ints with no nested records.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// The lookup runs on every read rather than being cached. Before SetRepository has
        /// supplied a repository, _masters is null and reading this property throws
        /// NullReferenceException.
        /// </summary>
        public ItemMaster ItemMaster
        {
            get { return this.MasterRepository.GetItem(this.ItemMasterId); }
        }
    }
}
