/*
 * Carries one trap's state as a three-field record: TrapId at index 0, Loc at 1 and IsDiscovered
 * at 2, in the order registered with TypeRepository. All three fields have a numeric form, so
 * GetNumber and SetNumber cover every index the object accessors do, with the bool cast to and
 * from Number.
 */
using BrateVo.Drama.Reflection;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike {
    /// <summary>
    /// Trap-interruption entry: the trap master id, its Loc value and whether the player has
    /// discovered it.
    /// </summary>
    [RecordType]
    public class TrapInterruptionData : IRecordAccessor, IRecordNumberAccessor {
        public int TrapId { get; set; }
        public int Loc { get; set; }
        public bool IsDiscovered { get; set; }

        /// <summary>
        /// The defaults give trap 0 at Loc 0, not yet discovered; the registered factory calls this
        /// with no arguments.
        /// </summary>
        public TrapInterruptionData(int trapId = 0, int loc = 0, bool isDiscovered = false) {
            TrapId = trapId;
            Loc = loc;
            IsDiscovered = isDiscovered;
        }

        static TrapInterruptionData() {
            TypeRepository.Register(typeof(TrapInterruptionData), new ComplexTypeInfo(typeof(TrapInterruptionData), new[] {
                new RecordFieldInfo(typeof(int), "trap_id", 0, true),
                new RecordFieldInfo(typeof(int), "loc", 1, true),
                new RecordFieldInfo(typeof(bool), "is_discovered", 2, true),
            }, 1380563211, () => new TrapInterruptionData(), null));
        }

        /// <summary>
        /// Indexes outside 0 to 2 fall out of the switch to the null after it.
        /// </summary>
        object IRecordAccessor.Get(int index) {
            switch (index) {
                case 0: return TrapId;
                case 1: return Loc;
                case 2: return IsDiscovered;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
                case 0: return (Number)TrapId;
                case 1: return (Number)Loc;
                case 2: return (Number)IsDiscovered;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 2 needs a boxed bool: a boxed int there throws InvalidCastException, though
        /// SetNumber accepts the same field as a Number.
        /// </summary>
        void IRecordAccessor.Set(int index, object value) {
            switch (index) {
                case 0: TrapId = (int)value; break;
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value) {
            switch (index) {
                case 0: TrapId = (int)value; break;
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
            }
        }
    }
}
