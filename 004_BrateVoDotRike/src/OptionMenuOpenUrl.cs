/*
 * Represents an option-menu row tagged OpenUrl that carries a Url string beside its title. It
 * registers a two-field layout, title at 0 and url at 1, under OptionMenu's merged base, and its
 * Get and Set switches follow those indices. Unknown indices read as null and are ignored on
 * write.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A row that opens a web page.
    /// </summary>
    public class OptionMenuOpenUrl : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Resolves through the nested alias class to the enum's OpenUrl member, the same value
        /// that OpeningUrl names.
        /// </summary>
        public override BrateVo.DotRike.OptionMenuType Discriminator => OptionMenuType.OpenUrl;

        public string Url { get; set; }

        /// <summary>
        /// Both arguments default to null; after base(null) runs, the title and url are assigned
        /// here.
        /// </summary>
        public OptionMenuOpenUrl(string title = null, string url = null)
            : base(null)
        {
            this.Title = title;
            this.Url = url;
        }

        static OptionMenuOpenUrl()
        {
            TypeRepository.Register(
                typeof(OptionMenuOpenUrl),
                new MergedChildTypeInfo(
                    typeof(OptionMenuOpenUrl),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                        new RecordFieldInfo(typeof(string), "url", 1, false),
                    },
                    -1931199062,
                    () => new OptionMenuOpenUrl(),
                    (int)OptionMenuType.OpenUrl,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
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
                // Both fields are strings, so any non-string value throws InvalidCastException.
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
