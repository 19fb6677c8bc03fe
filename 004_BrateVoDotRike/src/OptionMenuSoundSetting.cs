/*
 * Represents the option-menu row tagged SoundSetting, which the alias Sound also names, with only
 * an inherited title. The static constructor registers a single-field child layout under that tag,
 * and Get and Set route index 0 to Title.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that opens the sound settings.
    /// </summary>
    public class OptionMenuSoundSetting : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.SoundSetting;

        /// <summary>
        /// Title is first set to null by the base call, then set here to the argument, which is
        /// null by default.
        /// </summary>
        public OptionMenuSoundSetting(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuSoundSetting()
        {
            // Happens once, when the class is first used; the factory's row has a null title, and
            // the tag cast to int is SoundSetting.
            TypeRepository.Register(
                typeof(OptionMenuSoundSetting),
                new MergedChildTypeInfo(
                    typeof(OptionMenuSoundSetting),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    1005123725,
                    () => new OptionMenuSoundSetting(),
                    (int)BrateVo.DotRike.OptionMenuType.SoundSetting,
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
                // No field is numeric, so every index returns default(Number).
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
