/*
 * Sets up page-group navigation for the main scene and creates pages on request. On start it
 * builds the page factory and wires newly created page navigators back to this scene and its
 * synchronization context. It then stores the group navigator in the data bag and lets the
 * subclass initialize it. Finally it starts the navigator unless debug navigation is set.
 * NavigateAsync announces the target page type, creates the page, and then schedules unused assets
 * to be unloaded.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.GroupNavigation;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaskNavigation.Behaviours
{
    [RequireComponent(typeof(UnitySynchronizationContextUpdaterBehaviour))]
    [RequireComponent(typeof(TaskHelperBehaviour))]
    public abstract class MainSceneBase : FrameworkRootElement
    {
        private IPageFactory<PageViewBase> _pageFactory;

        /// <summary>
        /// Emits the target page type before each page is created; subclasses observe it through
        /// Navigating.
        /// </summary>
        private Subject<Type> _navigating = new Subject<Type>();


        public PageGroupNavigator GroupNavigator { get; private set; }


        protected IObservable<Type> Navigating
        {
            get { return _navigating; }
        }

        /// <summary>
        /// MainScene直接での検証時にはNavigationを開始しない
        /// </summary>
        protected static bool IsDebugNavigation { get; private set; }

        protected override void AwakeInternal()
        {
            GroupNavigator = new PageGroupNavigator();
        }

        protected override async Task StartAsync(CancellationToken ct)
        {
            _pageFactory = CreatePageFactory();

            Disposables.Add(GroupNavigator.PageNavigatorCreated.Subscribe(n =>
            {
                // Only navigators derived from PageNavigatorBase receive the scene and
                // synchronization context; others are left untouched.
                var navigator = n as PageNavigatorBase;
                if (navigator != null)
                {
                    navigator.MainScene = this;
                    navigator.SynchronizationContext = SynchronizationContext;
                }
            }));

            this.SetDataBagValue(GroupNavigator);

            await InitializeNavigator(GroupNavigator);
            // When NavigateToMainAsync has set the flag, the navigator is initialized but never
            // started.
            if (!IsDebugNavigation) GroupNavigator.Start(CancelOnDestroy);
        }

        protected abstract Task InitializeNavigator(PageGroupNavigator navigator);

        protected abstract IPageFactory<PageViewBase> CreatePageFactory();


        public async Task<TPage> NavigateAsync<TPage>(Func<Task> onDestroying) where TPage : PageViewBase
        {
            var pageType = typeof (TPage);

            _navigating.OnNext(pageType);

            // Relies on StartAsync having assigned _pageFactory before any navigation.
            var page = await _pageFactory.CreateAsync<TPage>(onDestroying);


            OnNewSceneInitialized();

            return page;
        }

        /// <summary>
        /// <para>全Pageで共通して呼ばれることを期待している</para>
        /// </summary>
        internal static async Task<MainSceneBase> NavigateToMainAsync()
        {
            // Static and set before loading, so the loaded scene's StartAsync sees it and skips
            // starting navigation.
            IsDebugNavigation = true;
            // Additive, so the current scene stays loaded alongside build index 0.
            await SceneManager.LoadSceneAsync(0, LoadSceneMode.Additive);

            var mainScene = FindObjectOfType<MainSceneBase>();
            await mainScene.InitializedTask;

            return mainScene;
        }

        protected virtual async void OnNewSceneInitialized()
        {
            // Async void, so NavigateAsync returns without waiting; unloading happens one frame
            // later.
            await TaskHelper.DelayFrame(1);
            await Resources.UnloadUnusedAssets();
        }
    }
}
