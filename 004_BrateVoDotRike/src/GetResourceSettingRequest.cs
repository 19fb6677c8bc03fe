/*
 * Represents a request that carries no data: it registers an empty field list and a factory with
 * TypeRepository, and its accessors treat every index as absent. Get returns null and GetNumber
 * returns default(Number) for any index, while Set and SetNumber discard their input.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Request of IStartupApi.GetResourceSettingAsync.
    /// </summary>
    public class GetResourceSettingRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetResourceSettingRequest()
        {
        }

        static GetResourceSettingRequest()
        {
            // The zero-length field array tells TypeRepository there is nothing to read or write,
            // matching the empty switches below.
            TypeRepository.Register(
                typeof(GetResourceSettingRequest),
                new ComplexTypeInfo(
                    typeof(GetResourceSettingRequest),
                    new RecordFieldInfo[0],
                    -1388503633,
                    () => new GetResourceSettingRequest(),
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
