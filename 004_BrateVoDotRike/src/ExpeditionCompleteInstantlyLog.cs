using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The log of expeditions completed at once.
    /// </summary>
    public class ExpeditionCompleteInstantlyLog : IRecordAccessor, IRecordNumberAccessor
    {
        public ExpeditionCompleteInstantlyLog()
        {
        }

        static ExpeditionCompleteInstantlyLog()
        {
            TypeRepository.Register(
                typeof(ExpeditionCompleteInstantlyLog),
                new ComplexTypeInfo(
                    typeof(ExpeditionCompleteInstantlyLog),
                    new RecordFieldInfo[0],
                    159824632,
                    () => new ExpeditionCompleteInstantlyLog(),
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
    }
}
