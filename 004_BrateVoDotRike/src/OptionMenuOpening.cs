/*
 * Models the option-menu row tagged Opening, whose only field is the inherited title, and
 * registers it as a child of the merged OptionMenu base with that tag. The nested alias
 * OpeningMovie names the same enum member.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that plays the opening again.
    /// </summary>
    public class OptionMenuOpening : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.Opening;

        /// <summary>
        /// After base(null) runs, Title is assigned the argument; calling with no argument leaves
        /// it null.
        /// </summary>
        public OptionMenuOpening(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuOpening()
        {
            // Runs once before the class is first used; the factory returns a row with no title,
            // and the int tag is Opening, the value Discriminator returns.
            TypeRepository.Register(
                typeof(OptionMenuOpening),
                new MergedChildTypeInfo(
                    typeof(OptionMenuOpening),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    -1517367605,
                    () => new OptionMenuOpening(),
                    (int)BrateVo.DotRike.OptionMenuType.Opening,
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
