/*
 * Builds this scene's page factory: a CachedPageFactory gets the cache panel, page panel and
 * camera, plus a Resources provider rooted at "Pages/" when _isPreferPrefab is set, or null
 * otherwise.
 */
using UnityEngine;
using WelneLio.Resource.Unity;

namespace TaskNavigation.Behaviours {

    public abstract class CachedPageMainSceneBase : MainSceneBase {

        [SerializeField]
        private bool _isPreferPrefab = false;

        [SerializeField]
        private Transform _pagePanel = null;

        [SerializeField]
        private Transform _pageCachePanel = null;

        [SerializeField]
        protected Camera _camera = null;

        protected Transform PagePanel => _pagePanel;

        protected override IPageFactory<PageViewBase> CreatePageFactory() {
            return new CachedPageFactory<PageViewBase>(_pageCachePanel, _pagePanel, _camera, _isPreferPrefab ? new UnityResourcesResourceProvider {RootPath = "Pages/"} : null);
        }
    }

}
