/*
 * Abstract base for unlock conditions, registered as a merged base type with three children:
 * dungeon, expedition and paid. It has no record fields, so its own accessors return null or
 * default(Number) and ignore writes, and each child re-implements them. What the base does share
 * is the master repository: SetRepository stores it in _masters, and the children read it through
 * MasterRepository to resolve their ids.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// How a character, dungeon, expedition or shop item is unlocked; Discriminator tells which kind.
    /// </summary>
    public abstract class UnlockCondition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called, so every lookup a child makes through
        /// MasterRepository needs that call first.
        /// </summary>
        protected MasterRepository _masters;

        public abstract UnlockConditionType Discriminator { get; }

        protected UnlockCondition()
        {
        }

        static UnlockCondition()
        {
            TypeRepository.Register(
                typeof(UnlockCondition),
                new MergedBaseTypeInfo(
                    typeof(UnlockCondition),
                    new RecordFieldInfo[0],
                    -713002413,
                    new[] { typeof(UnlockConditionDungeon), typeof(UnlockConditionExpedition), typeof(UnlockConditionPaid) },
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

        protected MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// The children don't re-implement this interface, so this one method serves all three
        /// kinds.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }
    }
}
