/*
 * Models the option-menu row tagged Ending, which carries only the title it inherits, and
 * registers a child layout for it under OptionMenu's merged base. On an Ending instance, calls
 * through the record interfaces reach its own explicit implementations, which map index 0 to
 * Title.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that plays the ending again.
    /// </summary>
    public class OptionMenuEnding : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.Ending;

        /// <summary>
        /// Calling base(null) clears Title first; the assignment below then stores the caller's
        /// value, so new OptionMenuEnding("x").Title is "x".
        /// </summary>
        public OptionMenuEnding(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuEnding()
        {
            // The factory builds a row with a null title, which a later Set(0, value) fills; the
            // tag cast to int is the Ending member that Discriminator also returns.
            TypeRepository.Register(
                typeof(OptionMenuEnding),
                new MergedChildTypeInfo(
                    typeof(OptionMenuEnding),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    1314461158,
                    () => new OptionMenuEnding(),
                    (int)BrateVo.DotRike.OptionMenuType.Ending,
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
