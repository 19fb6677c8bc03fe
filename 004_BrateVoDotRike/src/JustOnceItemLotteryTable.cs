/*
 * Holds an expedition's reward list and lets a record layer read and write it by index. The static
 * constructor registers a single field, "rewards", at index 0, and Get and Set use that same
 * index. The table has no numeric fields, so the number accessors do nothing. When the repository
 * is handed in, it is kept and also passed on to the Rewards array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Rewards an expedition gives once each.
    /// </summary>
    public class JustOnceItemLotteryTable : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs. The private MasterRepository property only reads this
        /// field.
        /// </summary>
        protected MasterRepository _masters;

        public ItemLotteryItem[] Rewards { get; set; }

        public JustOnceItemLotteryTable(ItemLotteryItem[] rewards = null)
        {
            this.Rewards = rewards;
        }

        static JustOnceItemLotteryTable()
        {
            TypeRepository.Register(
                typeof(JustOnceItemLotteryTable),
                new ComplexTypeInfo(
                    typeof(JustOnceItemLotteryTable),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(ItemLotteryItem[]), "rewards", 0, false),
                    },
                    -91001608,
                    () => new JustOnceItemLotteryTable(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Rewards;
                default: return null;
            }
        }

        /// <summary>
        /// No field is numeric, so every index gives default(Number).
        /// </summary>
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
                // A value of another type throws InvalidCastException, and null is accepted. An
                // array set here after SetRepository has run does not get the repository unless
                // SetRepository is called again.
                case 0: this.Rewards = (ItemLotteryItem[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            // A null Rewards is skipped, so a table built with no rewards still takes the
            // repository.
            if (this.Rewards != null) this.Rewards.SetRepository(repository);
        }
    }
}
