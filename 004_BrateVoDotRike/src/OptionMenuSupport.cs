/*
 * Represents the option-menu row tagged Support, which adds an array of DocumentItem, stored in
 * FaqItems, after the inherited title. The registered layout names the second field faq_items at
 * index 1, though the property is FaqItems. Get and Set use indices 0 and 1 to match that layout.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The support row, with its questions and answers.
    /// </summary>
    public class OptionMenuSupport : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Resolves through the alias class inherited from OptionMenu to the enum's Support member.
        /// </summary>
        public override BrateVo.DotRike.OptionMenuType Discriminator => OptionMenuType.Support;

        public DocumentItem[] FaqItems { get; set; }

        /// <summary>
        /// Both arguments default to null; the base gets null, and this constructor then stores
        /// title and faqItems.
        /// </summary>
        public OptionMenuSupport(string title = null, DocumentItem[] faqItems = null)
            : base(null)
        {
            this.Title = title;
            this.FaqItems = faqItems;
        }

        static OptionMenuSupport()
        {
            TypeRepository.Register(
                typeof(OptionMenuSupport),
                new MergedChildTypeInfo(
                    typeof(OptionMenuSupport),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                        new RecordFieldInfo(typeof(DocumentItem[]), "faq_items", 1, false),
                    },
                    -1026475511,
                    () => new OptionMenuSupport(),
                    (int)OptionMenuType.Support,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
                // Returns the stored array reference, not a copy.
                case 1: return this.FaqItems;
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
                // Null is accepted; a value that is not a DocumentItem array throws
                // InvalidCastException.
                case 1: this.FaqItems = (DocumentItem[])value; break;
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
