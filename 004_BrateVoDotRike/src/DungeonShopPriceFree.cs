/*
 * Describes the price of a dungeon shop item that costs nothing. It is the variant of
 * DungeonShopPrice selected by the Free discriminator. The static constructor registers it with
 * TypeRepository as a merged child type with an empty field list, a factory and the Free value as
 * its tag. With no fields, the accessors are empty: reads return null or a default Number, and
 * writes change nothing.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Free, for watching an ad.
    /// </summary>
    public class DungeonShopPriceFree : DungeonShopPrice, IRecordAccessor, IRecordNumberAccessor
    {
        public override DungeonShopPriceType Discriminator => DungeonShopPriceType.Free;

        public DungeonShopPriceFree()
            : base()
        {
        }

        static DungeonShopPriceFree()
        {
            TypeRepository.Register(
                typeof(DungeonShopPriceFree),
                new MergedChildTypeInfo(
                    typeof(DungeonShopPriceFree),
                    new RecordFieldInfo[0],
                    289090615,
                    () => new DungeonShopPriceFree(),
                    (int)DungeonShopPriceType.Free,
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
