/*
 * Describes an options record with no fields at all; the request classes here hold it at their
 * index 0. Its static constructor registers it with TypeRepository using an empty field array and
 * a factory, and all four accessors treat every index as absent: Get returns null, GetNumber
 * returns default(Number), and both setters discard their input.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Options of a master-data request.
    /// </summary>
    public class GetMastersOption : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption()
        {
        }

        static GetMastersOption()
        {
            TypeRepository.Register(
                typeof(GetMastersOption),
                new ComplexTypeInfo(
                    typeof(GetMastersOption),
                    new RecordFieldInfo[0],
                    1940387482,
                    () => new GetMastersOption(),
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
