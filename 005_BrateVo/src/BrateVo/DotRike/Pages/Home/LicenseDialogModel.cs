/*
 * Holds the license dialog's title, which is fixed when the model is constructed.
 */
using WelneLio;

namespace BrateVo.DotRike.Pages.Home
{
    public class LicenseDialogModel : GeneratedCommon.Data.BindableBase
    {
        public string TitleText { get; private set; }

        public LicenseDialogModel(string title)
        {
            TitleText = title;
        }
    }
}
