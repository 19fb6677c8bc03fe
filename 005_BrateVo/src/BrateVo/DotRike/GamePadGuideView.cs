/*
 * Shows one gamepad button icon and controls whether it takes part in the parent layout.
 */
using UnityEngine.UI;

using BrateVo.DotRike.UI;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike
{
    public class GamePadGuideView : CommonView
    {
        public GamePadGuideView() { } // コンストラクタ

        [UnityEngine.SerializeField]
        private LayoutElement _layout;
        [UnityEngine.SerializeField]
        private Image _iconImage;
        
        public void SetButtonImage(GamePadController.ButtonType btnNo, bool ignoreLayout = true)
        {
            _iconImage.SetGamePadIconImage(btnNo);
            // By default (true) the icon is left out of the layout. When it is included, moving it
            // to the first sibling puts it ahead of the other children.
            _layout.ignoreLayout = ignoreLayout;
            if (!ignoreLayout)
            {
                transform.SetAsFirstSibling();
            }
        }
    }
}
