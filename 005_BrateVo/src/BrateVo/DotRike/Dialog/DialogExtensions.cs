/*
 * Finds or creates the DialogGroup for a dialog user or page and stores it in that object's data
 * bag. Each time a group is stored, the data-bag registration returned by SetDataBagValue is
 * passed to the owner's navigation token with PropagateTo.
 */
using GeneratedCommon.Tasks;
using WelneLio.UI.Controls;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Pages;
using UniRx;

namespace BrateVo.DotRike.Dialog
{
    public static class DialogExtensions
    {
        /// <summary>
        /// コントロールにデータ バッグされているDialogGroupを取得します。
        /// DialogGroupが存在しない場合は現在のページからそれを取得します。
        /// </summary>
        public static DialogGroup GetDialogGroup(this IDialogUser x)
        {
            // On first use there is no group in the bag. The current page's group is fetched and
            // stored, so later calls return it directly.
            var r = x.GetDataBagValue<DialogGroup>();
            if (r == null)
            {
                r = MainScene.Current.GetCurrentPageDialogGroup();
                var token = x.GetNavigationToken();
                var reg = x.SetDataBagValue(r);
                token.PropagateTo(reg);
            }

            return r;
        }

        public static DialogGroup CreateDialogGroup<Page>(this Page page)
            where Page : PageViewBase<MainScene>
        {
            // A null page returns null instead of throwing.
            if (page == null)
            {
                return null;
            }

            // The group is built from the scene's upper and lower panel objects and the page's
            // navigation token, so the dialogs it holds belong to this page's navigation.
            var dialogGroup = page.MainScene.DialogManager.Create(page.MainScene.UpperPanel.gameObject, page.MainScene.LowerPanel.gameObject, page.NavigationToken, 1);
            var token = page.NavigationToken;
            var reg = page.SetDataBagValue(dialogGroup);
            token.PropagateTo(reg);
            return dialogGroup;
        }
    }
}
