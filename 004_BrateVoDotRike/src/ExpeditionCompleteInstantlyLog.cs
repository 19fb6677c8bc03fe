/*
 * Keeps the instants at which expeditions were completed at once, in a single DateTimeOffset array
 * that may be null. It registers that one field with TypeRepository at index 0. An array has no
 * Number form, so the Number accessors do nothing, and the field is reached only through the
 * object accessors.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The log of expeditions completed at once: when each was.
    /// </summary>
    public class ExpeditionCompleteInstantlyLog : IRecordAccessor, IRecordNumberAccessor
    {
        public DateTimeOffset[] CompletedDateTimes { get; set; }

        public ExpeditionCompleteInstantlyLog(DateTimeOffset[] completedDateTimes = null)
        {
            CompletedDateTimes = completedDateTimes;
        }

        static ExpeditionCompleteInstantlyLog()
        {
            TypeRepository.Register(
                typeof(ExpeditionCompleteInstantlyLog),
                new ComplexTypeInfo(
                    typeof(ExpeditionCompleteInstantlyLog),
                    new[] { new RecordFieldInfo(typeof(DateTimeOffset[]), "completed_date_times", 0, false) },
                    159824632,
                    () => new ExpeditionCompleteInstantlyLog(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Returns the stored array, not a copy, so edits a caller makes change the log.
                case 0: return CompletedDateTimes;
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
                // Stores the given array reference or null; a value of any other type throws at
                // the cast.
                case 0: CompletedDateTimes = (DateTimeOffset[])value; break;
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
