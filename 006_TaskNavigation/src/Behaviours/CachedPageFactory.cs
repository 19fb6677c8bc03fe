/*
 * Produces the page view for a navigation step, reusing what is already shown or cached before
 * loading anew. CreateAsync picks one of three paths: reuse the shown page when it is a T and
 * neither cacheable nor non-recyclable, take the cached instance of a cacheable type, or load a
 * prefab and fall back to an additively loaded scene. Every path awaits the caller's onDestroying
 * before the outgoing page is cleared, cached or destroyed. The container holds the live page, and
 * the cache container holds deactivated cached pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Diagnostics;
using WelneLio.Resource;
using WelneLio.Support.Unity;
using WelneLio.UI.Controls;
using TaskNavigation.Navigation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = System.Object;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// 最後に表示したページをキャッシュし続けるページ ファクトリ
    /// </summary>
    public class CachedPageFactory<TView> : IPageFactory<TView>
        where TView : PageViewBase
    {
        /// <summary>
        /// Holds one instance per concrete page type; caching another page of the same type
        /// replaces the entry.
        /// </summary>
        private readonly Dictionary<Type, TView> _cache = new Dictionary<Type, TView>();
        private readonly Transform _cacheContainer;
        private readonly Transform _container;
        private readonly Camera _camera;
        /// <summary>
        /// Marks a page's root object: FindPageObject searches for this name, loaded prefabs are
        /// renamed to it, and it is stripped from type names to form scene names.
        /// </summary>
        private const string PageObjectName = "Page";
        private readonly IResourceProvider _pagePrefabProvider;

        public CachedPageFactory(
            Transform cacheContainer,
            Transform container,
            Camera camera,
            IResourceProvider pagePrefabProvider = null)
        {
            _cacheContainer = cacheContainer;
            _container = container;
            _camera = camera;
            _pagePrefabProvider = pagePrefabProvider;
        }

        public async Task<T> CreateAsync<T>(Func<Task> onDestroying)
            where T : TView
        {
            // The cast yields null when the shown page is not a T, so reuse only happens for a
            // page of the requested type.
            var oldPageView = GetOldPageView() as T;
            var isCacheable = oldPageView is ICacheablePage;
            var isRecyclable = oldPageView != null && !(oldPageView is INonrecyclablePage);

            if (isRecyclable && !isCacheable)
            {
                // キャッシュしないのであれば再利用する
                return await RecycleOldPageAsync(oldPageView, onDestroying);
            }

            // Cache
            var pageCached = await LoadFromCacheAsync<T>(onDestroying);
            // Null means the type is not cacheable or has no cached instance yet, so loading falls
            // through to assets.
            if (pageCached)
            {
                return pageCached;
            }

            // Asset
            var pageFromAsset = await LoadFromAssetAsync<T>(onDestroying);
            return pageFromAsset;
        }

        private async Task<T> RecycleOldPageAsync<T>(T page, Func<Task> onDestroying)
            where T : TView
        {
            await onDestroying();

            // The same instance is returned, so only its data contexts are reset and the object
            // stays where it is.
            var pageObject = FindPageObject(page.gameObject);
            pageObject?.ClearDataContextRecursive();

            return page;
        }

        private async Task<T> LoadFromAssetAsync<T>(Func<Task> onDestroying)
            where T : TView
        {
            var sceneName = GetSceneName(typeof(T));

            // ロード
            var loadPageTask = LoadFromPrefabOrSceneAsync<T>(sceneName);
            // Loading the new page and tearing down the old one run concurrently; the old page is
            // cached or destroyed only after onDestroying completes successfully.
            var destroyOldPageTask = onDestroying()
                .OnSuccess(DestroyOrStoreToCacheOldPage);

            await Task.WhenAll(loadPageTask, destroyOldPageTask);

            var pageView = loadPageTask.Result;
            return pageView;
        }

        private async Task<T> LoadFromPrefabOrSceneAsync<T>(string sceneName)
            where T : TView
        {
            // Prefab
            if (_pagePrefabProvider != null)
            {
                var prefab = await LoadFromPrefabAsync(_pagePrefabProvider, sceneName);
                // A null result, when the provider returned no task, drops through to loading the
                // scene of the same name.
                if (prefab != null)
                {
                    prefab.name = PageObjectName;
                    AttacheWorldCamera(prefab);
                    // Passing true also searches inactive children.
                    return prefab.GetComponentInChildren<T>(true);
                }
            }

            // Scene
            {
                await SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

                // Only the first root object of the scene is used; the page is moved out of the
                // scene before the scene is unloaded.
                var rootGameObject = SceneManager.GetSceneByName(sceneName)
                    .GetRootGameObjects()
                    .FirstOrDefault();
                if (rootGameObject == null)
                {
                    var hierarchy = HierarchyDumper.Dump();
                    throw new NavigationUnrecoverableException($"{sceneName} not found\n\n{hierarchy}");
                }

                var pageView = rootGameObject.GetComponentInChildren<T>(true);
                var page = FindPageObject(pageView.gameObject);
                // Passing false keeps the page's local transform values under the container.
                page.transform.SetParent(_container, false);
                AttacheWorldCamera(page);

                // テキスチャ/メッシュは独立してるが、MaterialとFontはシーンと共に破棄されるのでいまはシーンごとアンロードしてる
                if (SceneManager.GetSceneByName(sceneName).isLoaded) SceneManager.UnloadScene(sceneName);

                return pageView;
            }
        }

        /// <summary>
        /// For example, a type named ShopPage gives the scene name Shop and the prefab key
        /// ShopPage; every occurrence of Page in the name is removed.
        /// </summary>
        private static string GetSceneName(Type pageType) => pageType.Name.Replace(PageObjectName, "");

        private async Task<GameObject> LoadFromPrefabAsync(IResourceProvider provider, string sceneName)
        {
            var task = provider.LoadAsync<GameObject>($"{sceneName}{PageObjectName}");
            if (task == null) return null;

            var reference = await task;
            return reference.Create(_container.gameObject);
        }

        private async Task<T> LoadFromCacheAsync<T>(Func<Task> onDestroying)
            where T : TView
        {
            var type = typeof(T);

            // CacheableではないPageはキャッシュできない
            if (!typeof(ICacheablePage).IsAssignableFrom(type)) return null;

            // キャッシュから取得
            if (!_cache.TryGetValue(type, out var pageView)) return null;

            // The outgoing page is stored or destroyed before the cached page enters the
            // container, so GetOldPageView still finds the outgoing one and not the cached page.
            await onDestroying();

            DestroyOrStoreToCacheOldPage();

            var pageObject = FindPageObject(pageView.gameObject);
            // A page stored by DestroyOrStoreToCacheOldPage sits under the cache container, so it
            // is moved back and given the camera again.
            if (pageObject.transform.parent != _container)
            {
                AttacheWorldCamera(pageObject);
                pageObject.transform.SetParent(_container, false);
            }
            pageObject.SetActive(true);

            var cachable = (ICacheablePage)pageView;
            cachable.OnRecycled();

            return (T)pageView;
        }

        /// <summary>
        /// カメラをキャンバスにつける
        /// </summary>
        private void AttacheWorldCamera(GameObject page)
        {
            var canvases = page.GetComponentsInChildren<Canvas>();
            foreach (var canvas in canvases)
                canvas.worldCamera = _camera;
        }

        private static GameObject FindPageObject(GameObject gameObject)
        {
            // Walks from the given object up through its parents and returns the nearest one named
            // Page, the object itself included, or null if none matches.
            for (var t = gameObject; t != null; t = t.transform.parent != null ? t.transform.parent.gameObject : null)
                if (t.name == PageObjectName)
                {
                    return t;
                }

            return null;
        }

        /// <summary>
        /// Takes the first active TView under the container as the page currently shown.
        /// </summary>
        private TView GetOldPageView() => _container.GetComponentInChildren<TView>();

        private void DestroyOrStoreToCacheOldPage()
        {
            var pageView = GetOldPageView();
            var page = pageView != null ? FindPageObject(pageView.gameObject) : null;
            var cacheable = pageView as ICacheablePage;

            if (cacheable != null)
            {
                try
                {
                    // The page is cleared, deactivated and parked under the cache container
                    // between the OnCaching and OnCached callbacks, then registered under its
                    // runtime type.
                    cacheable.OnCaching();

                    page.ClearDataContextRecursive();
                    page.gameObject.SetActive(false);

                    if (page.transform.parent != _cacheContainer)
                        page.transform.SetParent(_cacheContainer, false);

                    cacheable.OnCached();
                    _cache[pageView.GetType()] = pageView;
                    return;
                }
                catch (Exception e)
                {
                    // If any caching step throws, the error is reported and the page falls through
                    // to destruction instead of being cached.
                    GeneratedCommon.ApplicationModel.Application.Current.ReportUnhandledException(e);
                }
            }

            if (page != null)
            {
                AsyncFrameworkElement.Destroy(page);
            }
        }
    }
}
