/*
 * Defines the abstract base of option-menu rows and registers it as a merged base whose concrete
 * kinds are the eleven listed subclasses, each telling itself apart by Discriminator. Every row
 * carries a title at field index 0; subclasses add fields from index 1 and register their own
 * child layout with their enum tag. The nested OptionMenuType class lets code inside the hierarchy
 * write short names that resolve to enum values. Get and Set map index 0 to Title, and the numeric
 * accessors are empty because no field is numeric.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A row of the option menu; Discriminator tells what it opens.
    /// </summary>
    public abstract class OptionMenu : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The names the option menu gives the kinds of row: aliases of the data's OptionMenuType
        /// (which the records here name in full, as this class's name hides it).
        /// </summary>
        public static class OptionMenuType
        {
            /// <summary>
            /// Inside OptionMenu and its subclasses the bare name OptionMenuType resolves to this
            /// nested class, so OptionMenuType.HowToPlay there means this constant, which equals
            /// the enum member; Advantage, Sound, SignInToSocial, OpeningMovie, EndingMovie and
            /// OpeningUrl use names that differ from the enum's.
            /// </summary>
            public const BrateVo.DotRike.OptionMenuType Advantage = BrateVo.DotRike.OptionMenuType.HideAdBanner;
            public const BrateVo.DotRike.OptionMenuType Sound = BrateVo.DotRike.OptionMenuType.SoundSetting;
            public const BrateVo.DotRike.OptionMenuType SignInToSocial = BrateVo.DotRike.OptionMenuType.SocialSignin;
            public const BrateVo.DotRike.OptionMenuType PushNotification = BrateVo.DotRike.OptionMenuType.PushNotification;
            public const BrateVo.DotRike.OptionMenuType Support = BrateVo.DotRike.OptionMenuType.Support;
            public const BrateVo.DotRike.OptionMenuType Credit = BrateVo.DotRike.OptionMenuType.Credit;
            public const BrateVo.DotRike.OptionMenuType OpeningMovie = BrateVo.DotRike.OptionMenuType.Opening;
            public const BrateVo.DotRike.OptionMenuType EndingMovie = BrateVo.DotRike.OptionMenuType.Ending;
            public const BrateVo.DotRike.OptionMenuType Restore = BrateVo.DotRike.OptionMenuType.Restore;
            public const BrateVo.DotRike.OptionMenuType Everyplay = BrateVo.DotRike.OptionMenuType.Everyplay;
            /// <summary>
            /// OpeningUrl and OpenUrl alias the same enum member, so they compare equal.
            /// </summary>
            public const BrateVo.DotRike.OptionMenuType OpeningUrl = BrateVo.DotRike.OptionMenuType.OpenUrl;
            public const BrateVo.DotRike.OptionMenuType OpenUrl = BrateVo.DotRike.OptionMenuType.OpenUrl;
            public const BrateVo.DotRike.OptionMenuType HowToPlay = BrateVo.DotRike.OptionMenuType.HowToPlay;
            public const BrateVo.DotRike.OptionMenuType PrivacyPolicy = BrateVo.DotRike.OptionMenuType.PrivacyPolicy;
        }

        /// <summary>
        /// Each concrete subclass returns a fixed enum member here, the same one it registers as
        /// its child tag.
        /// </summary>
        public abstract BrateVo.DotRike.OptionMenuType Discriminator { get; }

        public string Title { get; set; }

        protected OptionMenu(string title = null)
        {
            this.Title = title;
        }

        static OptionMenu()
        {
            // No factory is passed here, since the class is abstract; among these registrations
            // only the child ones carry a factory.
            TypeRepository.Register(
                typeof(OptionMenu),
                new MergedBaseTypeInfo(
                    typeof(OptionMenu),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    156827529,
                    new[] { typeof(OptionMenuSupport), typeof(OptionMenuOpenUrl), typeof(OptionMenuHowToPlay), typeof(OptionMenuPrivacyPolicy), typeof(OptionMenuHideAdBanner), typeof(OptionMenuSoundSetting), typeof(OptionMenuSocialSignin), typeof(OptionMenuPushNotification), typeof(OptionMenuCredit), typeof(OptionMenuOpening), typeof(OptionMenuEnding) },
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Title;
                // Indices other than 0 read as null; subclasses with more fields answer through
                // their own implementations.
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
