/*
 * Gives pages a typed main-scene accessor. When IsLoadCompleted is false after Awake, it rebuilds
 * navigation: it destroys the page's hierarchy, navigates to the main scene, unloads the page's
 * scene and restarts the group navigator at the item for ViewModelType with PageStateId.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.GroupNavigation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace TaskNavigation.Behaviours
{
    public class PageViewBase<TMainScene> : PageViewBase where TMainScene : MainSceneBase
    {
        /// <summary>
        /// This is a hard cast, so a main scene of another type throws InvalidCastException.
        /// </summary>
        public new TMainScene MainScene => (TMainScene) base.MainSceneBase;

        protected override void AwakeInternal()
        {
            base.AwakeInternal();

            if (!IsLoadCompleted) {
                // デバッグ
                FireAndForget(DebugNavigateAsync());
            }
        }

        /// <summary>
        /// ビュー更新対象 VMの型
        /// </summary>
        protected virtual Type ViewModelType => null;

        /// <summary>
        /// 前回終了時のステート
        /// </summary>
        protected virtual int? PageStateId => null;

        async Task DebugNavigateAsync()
        {
            // A token that is already cancelled becomes the navigation token, so any code that
            // checks it sees cancellation at once.
            var cancellationTokenSource = new CancellationTokenSource();
            cancellationTokenSource.Cancel();

            NavigationToken = cancellationTokenSource.Token;
            // Read before the hierarchy is destroyed and navigation begins, so it names this
            // page's scene, which is unloaded afterwards.
            var sceneName = SceneManager.GetActiveScene().name;

            var rootObject = transform.root.gameObject;
            Object.DestroyImmediate(rootObject);
            var mainScene = await TaskNavigation.Behaviours.MainSceneBase.NavigateToMainAsync();

            SceneManager.UnloadScene(sceneName);

            var item = mainScene.GroupNavigator.FindItem(ViewModelType);
            if (item == null) throw new InvalidOperationException("ナビゲーターに登録されていないシーンから実行しようとしました");

            mainScene.GroupNavigator.Start(item, PageStateId);
        }
    }
}
