/*
 * Represents the option-menu row whose Discriminator is HideAdBanner, the value the nested alias
 * Advantage also names. It has no field beyond the title and registers a child layout with that
 * tag. Get and Set route index 0 to Title, while the numeric accessors stay empty.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The row that buys the removal of the ad banner.
    /// </summary>
    public class OptionMenuHideAdBanner : OptionMenu, IRecordAccessor, IRecordNumberAccessor
    {
        public override BrateVo.DotRike.OptionMenuType Discriminator => BrateVo.DotRike.OptionMenuType.HideAdBanner;

        /// <summary>
        /// Title is cleared by base(null) and then set from the argument, so the row keeps whatever
        /// title the caller passes.
        /// </summary>
        public OptionMenuHideAdBanner(string title = null)
            : base(null)
        {
            this.Title = title;
        }

        static OptionMenuHideAdBanner()
        {
            // Registered with a single field at index 0 named title; the int tag is HideAdBanner,
            // matching Discriminator.
            TypeRepository.Register(
                typeof(OptionMenuHideAdBanner),
                new MergedChildTypeInfo(
                    typeof(OptionMenuHideAdBanner),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(string), "title", 0, false),
                    },
                    -1035050629,
                    () => new OptionMenuHideAdBanner(),
                    (int)BrateVo.DotRike.OptionMenuType.HideAdBanner,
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
                // A non-string value throws InvalidCastException here; null is accepted and clears
                // Title.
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
