/*
 * Abstract base for prices, registered as a merged base type whose children are PriceGold and
 * PriceMedal. It has no fields of its own, so its record accessors find nothing: Get gives null,
 * GetNumber gives default(Number), and the setters ignore every call. Each child lists the two
 * accessor interfaces again and so re-implements them, which means a call through those interfaces
 * on a child reaches the child's switch and not these empty ones.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The price of a product in the game's own money; Discriminator tells which money.
    /// </summary>
    public abstract class Price : IRecordAccessor, IRecordNumberAccessor
    {
        public abstract PriceType Discriminator { get; }

        protected Price()
        {
        }

        static Price()
        {
            TypeRepository.Register(
                typeof(Price),
                new MergedBaseTypeInfo(
                    typeof(Price),
                    new RecordFieldInfo[0],
                    660593787,
                    new[] { typeof(PriceGold), typeof(PriceMedal) },
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }
    }
}
