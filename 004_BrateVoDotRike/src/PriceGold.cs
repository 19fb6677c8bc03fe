/*
 * A gold price with one int field, Value, at record index 0. The static constructor registers it
 * as a merged child of Price and passes (int)PriceType.Gold, the same value Discriminator returns,
 * so the registered tag and the runtime property agree. Both pairs of accessors cover that single
 * index and pass over all others.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A price in gold.
    /// </summary>
    public class PriceGold : Price, IRecordAccessor, IRecordNumberAccessor
    {
        public override PriceType Discriminator => PriceType.Gold;

        /// <summary>
        /// There is no sign or range check: zero, which the default constructor gives, and negative
        /// amounts are stored as they are.
        /// </summary>
        public int Value { get; set; }

        public PriceGold(int value = default(int))
            : base()
        {
            this.Value = value;
        }

        static PriceGold()
        {
            TypeRepository.Register(
                typeof(PriceGold),
                new MergedChildTypeInfo(
                    typeof(PriceGold),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "value", 0, true),
                    },
                    -698229705,
                    () => new PriceGold(),
                    (int)PriceType.Gold,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Value;
                default: return null;
            }
        }

        /// <summary>
        /// Value is the only field, so every other index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Value;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Any index but 0 is ignored, and a value that isn't a boxed int throws
        /// InvalidCastException when it is unboxed.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Value = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Value = (int)value; break;
            }
        }
    }
}
