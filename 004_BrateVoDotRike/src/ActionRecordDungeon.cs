/*
 * Record of progress on a dungeon. Its static constructor registers it as a child type with the
 * same three fields, a factory that builds an empty instance, and the Dungeon value as its
 * discriminator. It also re-implements both accessor interfaces, so index calls on a dungeon
 * record go to its own explicit members, which map indexes the same way as the base.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Progress on a dungeon.
    /// </summary>
    public class ActionRecordDungeon : ActionRecord, IRecordAccessor, IRecordNumberAccessor
    {
        public override ActionRecordType Discriminator => ActionRecordType.Dungeon;

        /// <summary>
        /// The base gets zeros and the arguments are then assigned here, so the record ends with
        /// the values passed in.
        /// </summary>
        public ActionRecordDungeon(int masterId = default(int), int achievedCount = default(int), bool unlocked = default(bool))
            : base(0, 0, false)
        {
            this.MasterId = masterId;
            this.AchievedCount = achievedCount;
            this.Unlocked = unlocked;
        }

        static ActionRecordDungeon()
        {
            TypeRepository.Register(
                typeof(ActionRecordDungeon),
                new MergedChildTypeInfo(
                    typeof(ActionRecordDungeon),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "achieved_count", 1, true),
                        new RecordFieldInfo(typeof(bool), "unlocked", 2, true),
                    },
                    602518939,
                    () => new ActionRecordDungeon(),
                    (int)ActionRecordType.Dungeon,
                    null));
        }

        /// <summary>
        /// As in the base, an unknown index returns null.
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
        /// A value of another boxed type throws InvalidCastException; an index outside 0 to 2 is
        /// ignored.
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

        /// <summary>
        /// The Number is cast back to int or bool by index; other indexes are ignored.
        /// </summary>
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
