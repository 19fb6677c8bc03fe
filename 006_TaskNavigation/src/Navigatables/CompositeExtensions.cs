/*
 * Extension methods that pull navigation services out of a composite's data bag. One returns the
 * page navigation cancellation token, and the other returns the page group navigator, falling back
 * to the scene's MainSceneBase and storing what it finds back in the bag.
 */
using System;
using WelneLio.UI.Controls;
using System.Threading;
using TaskNavigation.Navigation;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using TaskNavigation.Behaviours;

namespace TaskNavigation.Navigatables
{
    public static class CompositeExtensions
    {
        /// <summary>
        /// ナビゲーションキャンセルトークンを返す
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static CancellationToken GetNavigationToken(this IComposite x)
        {
            var tokenGetter = x.GetDataBagValue<IPageNavigationTokenGetter>();
            // Without a token getter the returned token is already canceled, so callers see
            // navigation as ended.
            if (tokenGetter == null) return new CancellationToken(true);

            return tokenGetter.GetPageNavigationToken();
        }

        /// <summary>
        /// ページグループナビゲータを返す
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static PageGroupNavigator GetNavigator(this IComposite x)
        {
            var navigator = x.GetDataBagValue<PageGroupNavigator>();
            if (navigator == null)
            {
                // The scene search runs only when the bag holds no navigator, and writing the
                // result back lets later calls skip it.
                var mainScene = UnityEngine.Object.FindObjectOfType<MainSceneBase>();
                if (mainScene == null) throw new Exception("MainSceneBase is not found.");
                navigator = mainScene.GroupNavigator;
                x.SetDataBagValue(navigator);
            }

            return navigator;
        }
    }
}
