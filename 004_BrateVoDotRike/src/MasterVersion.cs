/*
 * Holds the master data's version string as a one-field record and registers its layout, so
 * generic code can create it and fill it by field index. Get and Set map index 0 to Version. The
 * numeric accessors do nothing because no field is numeric.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The version of the master data.
    /// </summary>
    public class MasterVersion : IRecordAccessor, IRecordNumberAccessor
    {
        public string Version { get; set; }

        public MasterVersion(string version = null)
        {
            this.Version = version;
        }

        static MasterVersion()
        {
            // A static constructor runs once, before the class is first used, so this layout is
            // registered only after something touches MasterVersion.
            TypeRepository.Register(
                typeof(MasterVersion),
                new ComplexTypeInfo(
                    typeof(MasterVersion),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "version", 0, false),
                    },
                    -1600792821,
                    () => new MasterVersion(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Version;
                // Any index other than 0 returns null rather than throwing.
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
                // A non-string value throws InvalidCastException; null is accepted and clears
                // Version.
                case 0: this.Version = (string)value; break;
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
