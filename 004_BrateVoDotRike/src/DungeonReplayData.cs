/*
 * Pairs a full interruption snapshot with a string of recorded acts. Both fields are
 * reference-typed, so the number accessors have no cases. The class does not implement IDependent,
 * so it never passes a repository to Snapshot; that has to reach the snapshot some other way.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A saved replay of a dungeon run: the state it starts from and the player's acts from there
    /// (InGame.ReplayBuffer's records, in base 64).
    /// </summary>
    public class DungeonReplayData : IRecordAccessor, IRecordNumberAccessor
    {
        public DungeonInterruptionData Snapshot { get; set; }

        /// <summary>
        /// Kept as a string; this class neither decodes nor checks it.
        /// </summary>
        public string Records { get; set; }

        public DungeonReplayData(DungeonInterruptionData snapshot = null, string records = null)
        {
            this.Snapshot = snapshot;
            this.Records = records;
        }

        static DungeonReplayData()
        {
            TypeRepository.Register(
                typeof(DungeonReplayData),
                new ComplexTypeInfo(
                    typeof(DungeonReplayData),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(DungeonInterruptionData), "snapshot", 0, false),
                        new RecordFieldInfo(typeof(string), "records", 1, false),
                    },
                    818231671,
                    () => new DungeonReplayData(),
                    null));
        }

        /// <summary>
        /// Returns both fields by reference; any other index yields null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Snapshot;
                case 1: return this.Records;
                default: return null;
            }
        }

        /// <summary>
        /// Has no cases, so every index yields default(Number), since neither field is numeric.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        /// <summary>
        /// Snapshot must be a DungeonInterruptionData or null, and Records a string or null; any
        /// other index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Snapshot = (DungeonInterruptionData)value; break;
                case 1: this.Records = (string)value; break;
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
