/*
 * A dungeon-clear unlock condition holding a dungeon id and a Count, as record indexes 0 and 1,
 * registered under the Dungeon tag, the same value Discriminator returns. Both fields are ints, so
 * the object and numeric accessors cover the same two indexes. DungeonMaster turns the stored id
 * into the dungeon record through the repository the base class receives in SetRepository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Unlocked by clearing a dungeon Count times.
    /// </summary>
    public class UnlockConditionDungeon : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        public override UnlockConditionType Discriminator => UnlockConditionType.Dungeon;

        public int DungeonMasterId { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// The registered factory calls this with no arguments, which leaves the id and Count at 0
        /// until they are set.
        /// </summary>
        public UnlockConditionDungeon(int dungeonMasterId = default(int), int count = default(int))
            : base()
        {
            this.DungeonMasterId = dungeonMasterId;
            this.Count = count;
        }

        static UnlockConditionDungeon()
        {
            TypeRepository.Register(
                typeof(UnlockConditionDungeon),
                new MergedChildTypeInfo(
                    typeof(UnlockConditionDungeon),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "dungeon_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "count", 1, true),
                    },
                    -91038503,
                    () => new UnlockConditionDungeon(),
                    (int)UnlockConditionType.Dungeon,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.DungeonMasterId;
                case 1: return this.Count;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.DungeonMasterId;
                case 1: return (Number)this.Count;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Only indexes 0 and 1 are written; others are ignored, and a non-int value throws
        /// InvalidCastException on unboxing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.DungeonMasterId = (int)value; break;
                case 1: this.Count = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.DungeonMasterId = (int)value; break;
                case 1: this.Count = (int)value; break;
            }
        }

        /// <summary>
        /// Looked up again on each read rather than stored, and the lookup goes through the base's
        /// repository, which stays null until SetRepository has run.
        /// </summary>
        public DungeonMaster DungeonMaster
        {
            get { return this.MasterRepository.GetDungeon(this.DungeonMasterId); }
        }
    }
}
