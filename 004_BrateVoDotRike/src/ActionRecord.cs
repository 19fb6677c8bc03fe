/*
 * Base of the records that count progress on one master. The static constructor registers its
 * three fields with TypeRepository, with ActionRecordDungeon and ActionRecordExpedition as child
 * types. The accessor interfaces read and write those fields by index, with 0 for MasterId, 1 for
 * AchievedCount and 2 for Unlocked, in the same order as the registered RecordFieldInfo entries.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Progress on one master (a dungeon or an expedition): how often it was achieved and whether it is unlocked.
    /// </summary>
    public abstract class ActionRecord : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Each subclass returns its own fixed ActionRecordType, which tells which concrete record
        /// this is.
        /// </summary>
        public abstract ActionRecordType Discriminator { get; }

        public int MasterId { get; set; }

        public int AchievedCount { get; set; }

        public bool Unlocked { get; set; }

        protected ActionRecord(int masterId = default(int), int achievedCount = default(int), bool unlocked = default(bool))
        {
            this.MasterId = masterId;
            this.AchievedCount = achievedCount;
            this.Unlocked = unlocked;
        }

        /// <summary>
        /// Runs once before the type is first used; each RecordFieldInfo index must stay equal to
        /// its case in the switches below.
        /// </summary>
        static ActionRecord()
        {
            TypeRepository.Register(
                typeof(ActionRecord),
                new MergedBaseTypeInfo(
                    typeof(ActionRecord),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "achieved_count", 1, true),
                        new RecordFieldInfo(typeof(bool), "unlocked", 2, true),
                    },
                    -45418525,
                    new[] { typeof(ActionRecordDungeon), typeof(ActionRecordExpedition) },
                    null));
        }

        /// <summary>
        /// An index outside 0 to 2 gives null instead of throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.MasterId;
                case 1: return this.AchievedCount;
                case 2: return this.Unlocked;
                default: return null;
            }
        }

        /// <summary>
        /// Unlocked is cast to Number like the two ints; an unknown index gives the default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.MasterId;
                case 1: return (Number)this.AchievedCount;
                case 2: return (Number)this.Unlocked;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The casts unbox, so the value must be a boxed int or bool of exactly that type, else
        /// InvalidCastException; unknown indexes change nothing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.MasterId = (int)value; break;
                case 1: this.AchievedCount = (int)value; break;
                case 2: this.Unlocked = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.MasterId = (int)value; break;
                case 1: this.AchievedCount = (int)value; break;
                case 2: this.Unlocked = (bool)value; break;
            }
        }
    }
}
