/*
 * Price that holds a product id as its only field, at index 0, and resolves it to a ProductMaster.
 * It lists IRecordAccessor and IRecordNumberAccessor again, so for calls through those interfaces
 * its explicit implementations replace the base's empty ones. The repository it reads comes from
 * the base's SetRepository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Paid with real money through a product.
    /// </summary>
    public class DungeonShopPriceCharge : DungeonShopPrice, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Returns Charge, the same value passed to MergedChildTypeInfo below.
        /// </summary>
        public override DungeonShopPriceType Discriminator => DungeonShopPriceType.Charge;

        public int ProductMasterId { get; set; }

        public DungeonShopPriceCharge(int productMasterId = default(int))
            : base()
        {
            this.ProductMasterId = productMasterId;
        }

        /// <summary>
        /// Field indices start at 0 because the base registers none; the discriminator is passed as
        /// an int.
        /// </summary>
        static DungeonShopPriceCharge()
        {
            TypeRepository.Register(
                typeof(DungeonShopPriceCharge),
                new MergedChildTypeInfo(
                    typeof(DungeonShopPriceCharge),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "product_master_id", 0, true),
                    },
                    1114737040,
                    () => new DungeonShopPriceCharge(),
                    (int)DungeonShopPriceType.Charge,
                    null));
        }

        /// <summary>
        /// Returns the product id boxed; any other index yields null.
        /// </summary>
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

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // value must be a boxed int; an unknown index is ignored.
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
        /// Reads the base's repository on each access, so SetRepository must have run first;
        /// otherwise the lookup throws NullReferenceException.
        /// </summary>
        public ProductMaster ProductMaster
        {
            get { return this.MasterRepository.GetProduct(this.ProductMasterId); }
        }
    }
}
