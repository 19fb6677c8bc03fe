/*
 * Pairs a tips id with an int named Loc and registers both with the record layer at indices 0 and
 * 1. It needs no repository, and both fields are ints, so all four accessors cover the same
 * indices.
 */
using System.Xml.Serialization;
using BrateVo.Drama;
using BrateVo.Drama.Reflection;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike {
    [RecordType]
    public class TipsInterruptionData : IRecordAccessor, IRecordNumberAccessor {
        public int TipsId { get; set; }
        public int Loc { get; set; }

        public TipsInterruptionData(int tipsId = 0, int loc = 0) {
            TipsId = tipsId;
            Loc = loc;
        }

        /// <summary>
        /// Registers once, on first use of the type; the factory lambda builds a record with both
        /// fields at 0.
        /// </summary>
        static TipsInterruptionData() {
            TypeRepository.Register(typeof(TipsInterruptionData), new ComplexTypeInfo(typeof(TipsInterruptionData), new[] {
                new RecordFieldInfo(typeof(int), "tips_id", 0, true),
                new RecordFieldInfo(typeof(int), "loc", 1, true),
            }, 1911834360, () => new TipsInterruptionData(), null));
        }

        /// <summary>
        /// Other indices return null here and default(Number) from GetNumber, and both setters
        /// ignore them.
        /// </summary>
        object IRecordAccessor.Get(int index) {
            switch (index) {
                case 0: return TipsId;
                case 1: return Loc;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
                case 0: return (Number)TipsId;
                case 1: return (Number)Loc;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value) {
            switch (index) {
                // value must be a boxed int; null throws NullReferenceException and any other type
                // throws InvalidCastException.
                case 0: TipsId = (int)value; break;
                case 1: Loc = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value) {
            switch (index) {
                case 0: TipsId = (int)value; break;
                case 1: Loc = (int)value; break;
            }
        }
    }
}
