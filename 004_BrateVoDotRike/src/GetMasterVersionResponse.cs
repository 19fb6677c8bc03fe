/*
 * Carries the MasterVersion value of a master version response, exposed at index 0 through the
 * record accessors. The static constructor registers the "master_version" field and a factory with
 * TypeRepository the first time the type is used; Get and Set then read and write the
 * MasterVersion property for that index, and return null for or ignore every other one. There are
 * no numeric fields, so GetNumber always yields default(Number) and SetNumber does nothing.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The version of the master data the server holds.
    /// </summary>
    public class GetMasterVersionResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public MasterVersion MasterVersion { get; set; }

        public GetMasterVersionResponse(MasterVersion masterVersion = null)
        {
            this.MasterVersion = masterVersion;
        }

        static GetMasterVersionResponse()
        {
            TypeRepository.Register(
                typeof(GetMasterVersionResponse),
                new ComplexTypeInfo(
                    typeof(GetMasterVersionResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(MasterVersion), "master_version", 0, false),
                    },
                    -694394256,
                    () => new GetMasterVersionResponse(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.MasterVersion;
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
                // A null value passes the cast and clears the property.
                case 0: this.MasterVersion = (MasterVersion)value; break;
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
