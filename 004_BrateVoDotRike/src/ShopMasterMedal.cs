/*
 * A medal-shop entry kept as a six-field record: the five fields shared with the base shop entry
 * plus ProductMasterId at index 5. The Get and Set switches follow the registered field order, and
 * the numeric accessors cover only the three int fields. Once loaded, SetRepository hands the
 * master repository to this entry and on to its unlock condition and reward item, and
 * ProductMaster then looks up the product by id through that repository.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // ShopMasterMedal
    public class ShopMasterMedal : ShopMaster, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override ShopMasterType Discriminator => ShopMasterType.Medal;

        /// <summary>
        /// The product, priced in medals, whose purchase gives this entry's item.
        /// </summary>
        public int ProductMasterId
        {
            get;
            set;
        }

        /// <summary>
        /// The base is built with zeros and nulls, and every field is then set through its
        /// property, so each argument lands in the property of the same name whatever the base
        /// constructor does with its own parameters.
        /// </summary>
        public ShopMasterMedal(int id = default(int), int order = default(int), UnlockConditionDungeon unlockCondition = null, RewardItem item = null, string memo = null, int productMasterId = default(int)) : base(0, 0, null, null, null)
        {
            this.Id = id;
            this.Order = order;
            this.UnlockCondition = unlockCondition;
            this.Item = item;
            this.Memo = memo;
            this.ProductMasterId = productMasterId;
        }

        /// <summary>
        /// Runs once, on first use of the class; the factory passes explicit zeros and nulls, the
        /// same as calling the constructor with no arguments.
        /// </summary>
        static ShopMasterMedal()
        {
            // The same field list as ShopMasterCharge; the 2 passed after the factory matches
            // Discriminator Medal.
            TypeRepository.Register(typeof(ShopMasterMedal), new MergedChildTypeInfo(typeof(ShopMasterMedal), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 2, false),
                new RecordFieldInfo(typeof(RewardItem), "item", 3, false),
                new RecordFieldInfo(typeof(string), "memo", 4, false),
                new RecordFieldInfo(typeof(int), "product_master_id", 5, true),
            }, -1630921577, () => new ShopMasterMedal(0, 0, null, null, null, 0), 2, null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                case 2: return this.UnlockCondition;
                case 3: return this.Item;
                case 4: return this.Memo;
                case 5: return this.ProductMasterId;
                default: return null;
            }
        }

        /// <summary>
        /// UnlockCondition, Item and Memo are not numbers, so indexes 2 to 4 give default(Number),
        /// as an unknown index does.
        /// </summary>
        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                case 5: return (Number)this.ProductMasterId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each case casts to its field's type: null is accepted for indexes 2 to 4, while for 0, 1
        /// or 5 a null throws NullReferenceException and any non-int throws InvalidCastException
        /// when unboxed.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                case 2: this.UnlockCondition = (UnlockConditionDungeon)value; break;
                case 3: this.Item = (RewardItem)value; break;
                case 4: this.Memo = (string)value; break;
                case 5: this.ProductMasterId = (int)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                case 5: this.ProductMasterId = (int)value; break;
            }
        }

        /// <summary>
        /// Null sub-records are skipped, so an entry without an unlock condition or item still
        /// takes the repository; where they exist, it is passed down so their own lookups work.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (this.UnlockCondition != null) this.UnlockCondition.SetRepository(repository);
            if (this.Item != null) this.Item.SetRepository(repository);
        }

        /// <summary>
        /// Not cached: each read looks up ProductMasterId again, so it reflects the repository most
        /// recently set.
        /// </summary>
        public ProductMaster ProductMaster => this.MasterRepository.GetProduct(this.ProductMasterId);

    }

}
