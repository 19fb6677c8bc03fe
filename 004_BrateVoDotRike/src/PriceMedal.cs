/*
 * A medal price with one int field, Value, at record index 0. It is registered as a merged child
 * of Price under (int)PriceType.Medal, which is also what Discriminator returns, so a record's
 * stored tag and the object built from it agree. The object and numeric accessors both reach only
 * that one index.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A price in medals.
    /// </summary>
    public class PriceMedal : Price, IRecordAccessor, IRecordNumberAccessor
    {
        public override PriceType Discriminator => PriceType.Medal;

        /// <summary>
        /// Stored without any check, so zero from the default constructor and negative amounts are
        /// kept as given.
        /// </summary>
        public int Value { get; set; }

        public PriceMedal(int value = default(int))
            : base()
        {
            this.Value = value;
        }

        static PriceMedal()
        {
            TypeRepository.Register(
                typeof(PriceMedal),
                new MergedChildTypeInfo(
                    typeof(PriceMedal),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "value", 0, true),
                    },
                    1425915340,
                    () => new PriceMedal(),
                    (int)PriceType.Medal,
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
        /// Every index other than 0 gives default(Number), the same as a missing field.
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
        /// Writes to any index other than 0 are dropped; a value that isn't a boxed int throws
        /// InvalidCastException on unboxing.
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
