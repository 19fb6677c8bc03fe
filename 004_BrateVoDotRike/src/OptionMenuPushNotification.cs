/*
 * Describes the option-menu row tagged PushNotification, which keeps nothing but its title, and
 * registers a one-field child layout for it. Through its re-listed interfaces, record access on an
 * instance uses the switches here. Index 0 is Title, and every other index reads as null or is
 * ignored on write.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that turns the push notifications on or off.
    /// </summary>
    public class OptionMenuPushNotification : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.PushNotification;

        /// <summary>
        /// base(null) sets Title to null before this body assigns the caller's title, so the
        /// argument wins.
        /// </summary>
        public OptionMenuPushNotification(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuPushNotification()
        {
            // The int tag is PushNotification, the member Discriminator returns; the factory
            // leaves Title null until Set fills it.
            TypeRepository.Register(
                typeof(OptionMenuPushNotification),
                new MergedChildTypeInfo(
                    typeof(OptionMenuPushNotification),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    -881942512,
                    () => new OptionMenuPushNotification(),
                    (int)BrateVo.DotRike.OptionMenuType.PushNotification,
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
