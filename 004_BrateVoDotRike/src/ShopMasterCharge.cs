/*
 * Defines a shop entry bought through a charge product: the shared shop fields (id, order, unlock
 * condition, reward item, memo) plus a product master id. It reports ShopMasterType.Charge as its
 * discriminator. It registers with a MergedChildTypeInfo listing all six fields, so the inherited
 * fields are listed alongside its own. Get and Set cover indices 0 to 5, while the number
 * accessors cover only 0, 1 and 5. SetRepository hands the repository to the nested unlock
 * condition and reward item, so that ProductMaster and the reward's ItemMaster can resolve their
 * ids.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // ShopMasterCharge
    public class ShopMasterCharge : ShopMaster, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override ShopMasterType Discriminator => ShopMasterType.Charge;

        public int ProductMasterId
        {
            get;
            set;
        }

        /// <summary>
        /// The base constructor receives zeros and nulls, and each inherited property is then
        /// assigned here, so the arguments to this constructor are what the object ends up holding.
        /// </summary>
        public ShopMasterCharge(int id = default(int), int order = default(int), UnlockConditionDungeon unlockCondition = null, RewardItem item = null, string memo = null, int productMasterId = default(int)) : base(0, 0, null, null, null)
        {
            this.Id = id;
            this.Order = order;
            this.UnlockCondition = unlockCondition;
            this.Item = item;
            this.Memo = memo;
            this.ProductMasterId = productMasterId;
        }

        static ShopMasterCharge()
        {
            // Registration runs once when the type is first used. The field order must agree with
            // the index cases in the four accessors below.
            TypeRepository.Register(typeof(ShopMasterCharge), new MergedChildTypeInfo(typeof(ShopMasterCharge), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 2, false),
                new RecordFieldInfo(typeof(RewardItem), "item", 3, false),
                new RecordFieldInfo(typeof(string), "memo", 4, false),
                new RecordFieldInfo(typeof(int), "product_master_id", 5, true),
            }, 1257303821, () => new ShopMasterCharge(0, 0, null, null, null, 0), 1, null));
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

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                // Indices 2 to 4 have no case here, so reading them as a Number gives
                // default(Number).
                case 5: return (Number)this.ProductMasterId;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                // Indices 2 and 3 take nested record objects and index 4 a string; a value of any
                // other type makes the cast throw.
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
                // Writes to indices 2 to 4 through SetNumber are ignored.
                case 5: this.ProductMasterId = (int)value; break;
            }
        }

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // The null checks let an entry without an unlock condition or reward item still take
            // the repository.
            if (this.UnlockCondition != null) this.UnlockCondition.SetRepository(repository);
            if (this.Item != null) this.Item.SetRepository(repository);
        }

        /// <summary>
        /// Needs SetRepository to have run first, since the lookup goes through the stored
        /// repository.
        /// </summary>
        public ProductMaster ProductMaster => this.MasterRepository.GetProduct(this.ProductMasterId);

    }

}
