/*
 * Carries the FAQ document items from the option menu support data to the support dialog; a null
 * array leaves the FAQ entry out of the menu.
 */
using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    public class SupportMenuDialogModel : BindableBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SupportMenuDialogModel(OptionMenuSupport optionMenuSupport)
        {
            this.DocumentItems = optionMenuSupport.FaqItems;
        }

        #region Properties

        public DocumentItem[] DocumentItems { get; private set; }

        #endregion
    }
}
