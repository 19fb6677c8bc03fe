/*
 * Carries one ResourceInfo object for the resource setting response, exposed as field
 * "resource_info" at index 0. The static constructor registers that field and a factory with
 * TypeRepository once, before the type is first used; Get and Set then map index 0 to the
 * ResourceInfo property. Other indexes return null or are ignored, and with no numeric fields the
 * number accessors do nothing.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Where the resources of this version are found.
    /// </summary>
    public class GetResourceSettingResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public ResourceInfo ResourceInfo { get; set; }

        public GetResourceSettingResponse(ResourceInfo resourceInfo = null)
        {
            this.ResourceInfo = resourceInfo;
        }

        static GetResourceSettingResponse()
        {
            TypeRepository.Register(
                typeof(GetResourceSettingResponse),
                new ComplexTypeInfo(
                    typeof(GetResourceSettingResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(ResourceInfo), "resource_info", 0, false),
                    },
                    -413158488,
                    () => new GetResourceSettingResponse(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Returns the stored reference itself, so changes made to the object through the
                // result are seen by this response.
                case 0: return this.ResourceInfo;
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
                case 0: this.ResourceInfo = (ResourceInfo)value; break;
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
