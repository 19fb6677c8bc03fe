/*
 * Defines a shop entry sold for gold: the shared shop fields plus how it is sold and its price. It
 * reports ShopMasterType.Gold as its discriminator. It registers a MergedChildTypeInfo of seven
 * fields: the five shared ones at indices 0 to 4, then selling_type at 5 and selling_price at 6.
 * Get and Set cover all seven, and the number accessors cover 0, 1, 5 and 6. SetRepository passes
 * the repository down to the nested unlock condition and reward item.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // ShopMasterGold
    public class ShopMasterGold : ShopMaster, GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override ShopMasterType Discriminator => ShopMasterType.Gold;

        public SellingType SellingType
        {
            get;
            set;
        }

        public int SellingPrice
        {
            get;
            set;
        }

        /// <summary>
        /// SellingType defaults to Anytime, both here and in the registered factory. The base
        /// constructor gets zeros and nulls, and the assignments below then overwrite them.
        /// </summary>
        public ShopMasterGold(int id = default(int), int order = default(int), UnlockConditionDungeon unlockCondition = null, RewardItem item = null, string memo = null, SellingType sellingType = BrateVo.DotRike.SellingType.Anytime, int sellingPrice = default(int)) : base(0, 0, null, null, null)
        {
            this.Id = id;
            this.Order = order;
            this.UnlockCondition = unlockCondition;
            this.Item = item;
            this.Memo = memo;
            this.SellingType = sellingType;
            this.SellingPrice = sellingPrice;
        }

        /// <summary>
        /// Registration runs once when the type is first used. The field order here must agree with
        /// the index cases in Get, Set, GetNumber and SetNumber.
        /// </summary>
        static ShopMasterGold()
        {
            TypeRepository.Register(typeof(ShopMasterGold), new MergedChildTypeInfo(typeof(ShopMasterGold), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "order", 1, true),
                new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 2, false),
                new RecordFieldInfo(typeof(RewardItem), "item", 3, false),
                new RecordFieldInfo(typeof(string), "memo", 4, false),
                new RecordFieldInfo(typeof(SellingType), "selling_type", 5, true),
                new RecordFieldInfo(typeof(int), "selling_price", 6, true),
            }, -192223724, () => new ShopMasterGold(0, 0, null, null, null, BrateVo.DotRike.SellingType.Anytime, 0), 0, null));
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
                case 5: return this.SellingType;
                case 6: return this.SellingPrice;
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                // The selling type is cast to int before becoming a Number, so GetNumber(5)
                // returns its int value.
                case 5: return (Number)(int)this.SellingType;
                case 6: return (Number)this.SellingPrice;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // These unboxing casts throw if null, or a value of another type, arrives for
                // indices 0, 1, 5 or 6.
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                case 2: this.UnlockCondition = (UnlockConditionDungeon)value; break;
                case 3: this.Item = (RewardItem)value; break;
                case 4: this.Memo = (string)value; break;
                case 5: this.SellingType = (SellingType)value; break;
                case 6: this.SellingPrice = (int)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                // The reverse of GetNumber: the Number is narrowed to int and then cast to
                // SellingType.
                case 5: this.SellingType = (SellingType)(int)value; break;
                case 6: this.SellingPrice = (int)value; break;
            }
        }

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (this.UnlockCondition != null) this.UnlockCondition.SetRepository(repository);
            // Both nested records are optional, and each receives the repository only if present.
            if (this.Item != null) this.Item.SetRepository(repository);
        }

    }

}
