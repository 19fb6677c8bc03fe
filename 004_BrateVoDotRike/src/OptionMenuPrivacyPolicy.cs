/*
 * Represents the option-menu row tagged PrivacyPolicy; like the OpenUrl row it holds a title at
 * index 0 and a url string at index 1. The static constructor registers that layout with the
 * PrivacyPolicy tag. The explicit interface methods read and write the two fields by the same
 * indices and leave the numeric accessors empty.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The privacy-policy row and the page it opens.
    /// </summary>
    public class OptionMenuPrivacyPolicy : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The bare OptionMenuType resolves to the alias class inherited from OptionMenu, whose
        /// PrivacyPolicy equals the enum member.
        /// </summary>
        public override BrateVo.DotRike.OptionMenuType Discriminator => OptionMenuType.PrivacyPolicy;

        public string Url { get; set; }

        public OptionMenuPrivacyPolicy(string title = null, string url = null)
            : base(null)
        {
            this.Title = title;
            this.Url = url;
        }

        static OptionMenuPrivacyPolicy()
        {
            TypeRepository.Register(
                typeof(OptionMenuPrivacyPolicy),
                new MergedChildTypeInfo(
                    typeof(OptionMenuPrivacyPolicy),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                        new RecordFieldInfo(typeof(string), "url", 1, false),
                    },
                    -511519871,
                    () => new OptionMenuPrivacyPolicy(),
                    (int)OptionMenuType.PrivacyPolicy,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
                // Index 1 is the url field; indices beyond 1 fall through to null.
                case 1: return this.Url;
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
                case 0: this.Title = (string)value; break;
                // Null is stored as is; a non-string value throws InvalidCastException.
                case 1: this.Url = (string)value; break;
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
