/*
 * Represents the option-menu row tagged SocialSignin, which the nested alias SignInToSocial also
 * names. Its only field is the title at index 0, registered as a child layout of OptionMenu with
 * that tag. Its explicit record accessors read and write that field, while the numeric ones do
 * nothing.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that signs in to (or out of) the game service.
    /// </summary>
    public class OptionMenuSocialSignin : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.SocialSignin;

        /// <summary>
        /// The base constructor stores null and this body then overwrites it, so Title equals the
        /// argument.
        /// </summary>
        public OptionMenuSocialSignin(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuSocialSignin()
        {
            // Registers one string field, title, at index 0, with SocialSignin as the int tag that
            // matches Discriminator.
            TypeRepository.Register(
                typeof(OptionMenuSocialSignin),
                new MergedChildTypeInfo(
                    typeof(OptionMenuSocialSignin),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    -1588222948,
                    () => new OptionMenuSocialSignin(),
                    (int)BrateVo.DotRike.OptionMenuType.SocialSignin,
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
