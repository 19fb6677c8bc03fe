/*
 * Carries the base URL string of a server URL response as field "base_url" at index 0, and fulfils
 * IBaseUrlResponse through its BaseUrl property. The static constructor registers the field and a
 * factory with TypeRepository; Get and Set map index 0 to BaseUrl and ignore other indexes, and
 * the number accessors have nothing to serve.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The address later calls go to; a null BaseUrl keeps the current one.
    /// </summary>
    public class GetServerUrlResponse : IRecordAccessor, IRecordNumberAccessor, IBaseUrlResponse
    {
        public string BaseUrl { get; set; }

        public GetServerUrlResponse(string baseUrl = null)
        {
            this.BaseUrl = baseUrl;
        }

        static GetServerUrlResponse()
        {
            TypeRepository.Register(
                typeof(GetServerUrlResponse),
                new ComplexTypeInfo(
                    typeof(GetServerUrlResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "base_url", 0, false),
                    },
                    1066138967,
                    () => new GetServerUrlResponse(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.BaseUrl;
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
                // The cast accepts a string or null and throws InvalidCastException for any other
                // object; the text is stored as given.
                case 0: this.BaseUrl = (string)value; break;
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
