/*
 * A purchase unlock condition with a single field, ProductMasterId, at record index 0. It is
 * registered as the Paid child of UnlockCondition with the same tag that Discriminator returns.
 * ProductMaster resolves that id through the repository the base stores in SetRepository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Unlocked by buying a product.
    /// </summary>
    public class UnlockConditionPaid : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        public override UnlockConditionType Discriminator => UnlockConditionType.Paid;

        public int ProductMasterId { get; set; }

        /// <summary>
        /// The no-argument form, used by the registered factory, leaves the id at 0.
        /// </summary>
        public UnlockConditionPaid(int productMasterId = default(int))
            : base()
        {
            this.ProductMasterId = productMasterId;
        }

        static UnlockConditionPaid()
        {
            TypeRepository.Register(
                typeof(UnlockConditionPaid),
                new MergedChildTypeInfo(
                    typeof(UnlockConditionPaid),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "product_master_id", 0, true),
                    },
                    2079808536,
                    () => new UnlockConditionPaid(),
                    (int)UnlockConditionType.Paid,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ProductMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ProductMasterId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Index 0 is the only field; other indexes are ignored, and a non-int value throws when
        /// unboxed.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ProductMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.ProductMasterId = (int)value; break;
            }
        }

        /// <summary>
        /// Each read asks the repository for the product again; before SetRepository runs, the
        /// base's repository is still null.
        /// </summary>
        public ProductMaster ProductMaster
        {
            get { return this.MasterRepository.GetProduct(this.ProductMasterId); }
        }
    }
}
