/*
 * Abstract base for the ways a shop item can be paid for. It registers a merged base type with no
 * fields of its own and names three subtypes; each subtype registers its own fields and
 * discriminator value. The base keeps the repository, which subtypes read through the protected
 * MasterRepository property.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A way to pay for an item of the dungeon shop; Discriminator tells which.
    /// </summary>
    public abstract class DungeonShopPrice : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// Subtypes override it with a constant, as DungeonShopPriceCharge does with Charge.
        /// </summary>
        public abstract DungeonShopPriceType Discriminator { get; }

        protected DungeonShopPrice()
        {
        }

        /// <summary>
        /// No factory is passed because the type is abstract; the array lists the three subtypes
        /// the base can stand for.
        /// </summary>
        static DungeonShopPrice()
        {
            TypeRepository.Register(
                typeof(DungeonShopPrice),
                new MergedBaseTypeInfo(
                    typeof(DungeonShopPrice),
                    new RecordFieldInfo[0],
                    1553169705,
                    new[] { typeof(DungeonShopPriceCharge), typeof(DungeonShopPriceFree), typeof(DungeonShopPriceMedal) },
                    null));
        }

        /// <summary>
        /// The base has no fields, so every index yields null. A subtype that lists IRecordAccessor
        /// again replaces these explicit implementations.
        /// </summary>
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

        /// <summary>
        /// Protected so subtypes can resolve master data; null until SetRepository runs.
        /// </summary>
        protected MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }
    }
}
