using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// A one-line text input with a title; Text starts as the default text.
    /// </summary>
    public class CommonInputDialogModel : BindableBase
    {
        public CommonInputDialogModel(string titleText, string defaultText)
        {
            TitleText = titleText;
            Text = defaultText;
        }

        public string TitleText { get; private set; }

        public string Text { get; set; }
    }
}
