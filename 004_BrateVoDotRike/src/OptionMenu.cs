using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A row of the option menu; Discriminator tells what it opens.
    /// </summary>
    public abstract class OptionMenu : IRecordAccessor, IRecordNumberAccessor
    {
        public abstract OptionMenuType Discriminator { get; }

        public string Title { get; set; }

        protected OptionMenu(string title = null)
        {
            this.Title = title;
        }

        static OptionMenu()
        {
            TypeRepository.Register(
                typeof(OptionMenu),
                new MergedBaseTypeInfo(
                    typeof(OptionMenu),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    156827529,
                    new[] { typeof(OptionMenuSupport), typeof(OptionMenuOpenUrl), typeof(OptionMenuHowToPlay), typeof(OptionMenuPrivacyPolicy) },
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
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
