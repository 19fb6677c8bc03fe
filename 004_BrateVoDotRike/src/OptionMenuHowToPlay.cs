/*
 * Represents the option-menu row tagged HowToPlay, which adds an array of DocumentItem after the
 * inherited title. Its registered layout puts title at index 0 and items at index 1, and Get and
 * Set use the same two indices. Adding a field therefore means a new index in the layout and a new
 * case in both switches.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The how-to-play row and its pages.
    /// </summary>
    public class OptionMenuHowToPlay : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// OptionMenuType here is the nested alias class inherited from OptionMenu, so this returns
        /// the enum's HowToPlay member.
        /// </summary>
        public override BrateVo.DotRike.OptionMenuType Discriminator => OptionMenuType.HowToPlay;

        public DocumentItem[] Items { get; set; }

        public OptionMenuHowToPlay(string title = null, DocumentItem[] items = null)
            : base(null)
        {
            this.Title = title;
            this.Items = items;
        }

        static OptionMenuHowToPlay()
        {
            TypeRepository.Register(
                typeof(OptionMenuHowToPlay),
                new MergedChildTypeInfo(
                    typeof(OptionMenuHowToPlay),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                        new RecordFieldInfo(typeof(DocumentItem[]), "items", 1, false),
                    },
                    -2116654216,
                    () => new OptionMenuHowToPlay(),
                    (int)OptionMenuType.HowToPlay,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
                // Returns the stored array itself, so a caller that changes its elements changes
                // this row.
                case 1: return this.Items;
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
                // Null is accepted; any value that is not a DocumentItem array throws
                // InvalidCastException.
                case 1: this.Items = (DocumentItem[])value; break;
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
