/*
 * Represents a request with no fields. The static constructor registers it with TypeRepository
 * using an empty field array and a factory; Get returns null and GetNumber returns default(Number)
 * for every index, and both setters ignore what they are given.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Request of IStartupApi.GetServerUrlAsync.
    /// </summary>
    public class GetServerUrlRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetServerUrlRequest()
        {
        }

        static GetServerUrlRequest()
        {
            // With an empty field array there is nothing to serialize, and the switches below have
            // no cases to match.
            TypeRepository.Register(
                typeof(GetServerUrlRequest),
                new ComplexTypeInfo(
                    typeof(GetServerUrlRequest),
                    new RecordFieldInfo[0],
                    -202665257,
                    () => new GetServerUrlRequest(),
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
