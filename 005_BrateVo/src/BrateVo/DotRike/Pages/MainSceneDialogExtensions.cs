/*
 * Finds the dialog group of the main scene's current page, and creates one on that page if it has
 * none.
 */
namespace BrateVo.DotRike.Pages
{
	using WelneLio.UI.Controls;
	using BrateVo.DotRike.Dialog;
	using TaskNavigation.Behaviours;
	using TaskNavigation.Navigatables.Dialogs;
	using UnityEngine;

	public static class MainSceneDialogExtensions
	{
		public static DialogGroup GetCurrentPageDialogGroup(this MainScene mainScene)
		{
			var currentPage = mainScene.GroupNavigator.CurrentPage as PageViewBase<MainScene>;
			// The method returns null when there is no current page or the page is not a
			// PageViewBase<MainScene>, so callers must check the result.
			if (currentPage == null)
			{
				return null;
			}

			var dialogGroup = currentPage.GetDataBagValue<DialogGroup>();
			if (dialogGroup == null)
			{
				dialogGroup = currentPage.CreateDialogGroup();
			}

			return dialogGroup;
		}
	}
}
