/*
 * Describes a dungeon shop price paid in medals, the DungeonShopPrice variant tagged Medal, which
 * carries one int amount. The static constructor registers one field, "price_medal", at index 0.
 * Both the object and the Number accessors map that index to PriceMedal.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Paid with medals.
    /// </summary>
    public class DungeonShopPriceMedal : DungeonShopPrice, IRecordAccessor, IRecordNumberAccessor
    {
        public override DungeonShopPriceType Discriminator => DungeonShopPriceType.Medal;

        public int PriceMedal { get; set; }

        public DungeonShopPriceMedal(int priceMedal = default(int))
            : base()
        {
            this.PriceMedal = priceMedal;
        }

        static DungeonShopPriceMedal()
        {
            // Field index 0 here must match case 0 in the four accessors; reordering one without
            // the other sends values to the wrong property.
            TypeRepository.Register(
                typeof(DungeonShopPriceMedal),
                new MergedChildTypeInfo(
                    typeof(DungeonShopPriceMedal),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "price_medal", 0, true),
                    },
                    818890442,
                    () => new DungeonShopPriceMedal(),
                    (int)DungeonShopPriceType.Medal,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.PriceMedal;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.PriceMedal;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast unboxes, so value must be a boxed int, and null throws; indices other
                // than 0 are ignored.
                case 0: this.PriceMedal = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.PriceMedal = (int)value; break;
            }
        }
    }
}
