/*
 * Describes the option-menu row whose kind is Credit: it adds no field to the inherited title and
 * registers itself as a child of OptionMenu under the Credit tag. Because it re-lists the accessor
 * interfaces, calls through them on an instance land on the methods here rather than on
 * OptionMenu's.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that plays the credits.
    /// </summary>
    public class OptionMenuCredit : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.Credit;

        /// <summary>
        /// The base is given null and the title is then set here, so Title ends equal to the
        /// argument, or null when it is omitted.
        /// </summary>
        public OptionMenuCredit(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuCredit()
        {
            // The int passed after the factory is the Credit member, the same value Discriminator
            // returns.
            TypeRepository.Register(
                typeof(OptionMenuCredit),
                new MergedChildTypeInfo(
                    typeof(OptionMenuCredit),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    -293860246,
                    () => new OptionMenuCredit(),
                    (int)BrateVo.DotRike.OptionMenuType.Credit,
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
