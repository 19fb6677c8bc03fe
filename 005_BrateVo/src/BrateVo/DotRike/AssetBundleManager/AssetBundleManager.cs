/*
 * Loads Unity asset bundles from the platform folder under the streaming assets path and caches
 * them by name. InitializeAsync must finish first. It loads the bundle named after the platform
 * and keeps the AssetBundleManifest from it, and every other bundle load throws until that
 * manifest is set. A bundle request is answered in one of three ways: from the cache, which raises
 * its reference count; from a download already in progress for that name, which shares the same
 * task; or from a new WWW download that is added to the cache when it succeeds. After a bundle
 * loads, its manifest dependencies are loaded one after another. LoadAsset and LoadAssetAll work
 * only on bundles that are already cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using UnityEngine;

namespace BrateVo.DotRike.AssetBundleManager
{
    public class AssetBundleManager
    {
        #region Loaded asset bundle container

        /// <summary>
        /// Cache entry pairing a loaded bundle with a count of how many requests have received it.
        /// </summary>
        public class LoadedAssetBundle
        {
            public LoadedAssetBundle(AssetBundle assetBundle)
            {
                AssetBundle = assetBundle;
                // The request that creates the entry counts as the first reference, so the count
                // starts at 1 rather than 0.
                ReferencedCount = 1;
            }

            public AssetBundle AssetBundle { get; private set; }

            public int ReferencedCount { get; private set; }

            /// <summary>
            /// Called on each cache hit in LoadAssetBundleInternalAsync. A request that joins an
            /// in-progress download does not call it.
            /// </summary>
            public void AddReferencedCount()
            {
                ReferencedCount++;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// *.manifest has AssetBundleManifest object, so we should load and can retain the object to get dependencies.
        /// </summary>
        private AssetBundleManifest _assetBundleManifest;

        /// <summary>Asset bundle base downloading URL</summary>
        private string _baseDownloadingURL = string.Empty;

        /// <summary>Loaded asset bundles dictionary</summary>
        private Dictionary<string, LoadedAssetBundle> _loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        /// <summary>Asset bundle downloading task dictionary</summary>
        private Dictionary<string, Task<LoadedAssetBundle>> _downloadingTasks = new Dictionary<string, Task<LoadedAssetBundle>>();

        #endregion

        #region AssetBundle loading methods

        public AssetBundleManager()
        {
            // Build base URL from the streaming assets path
            var url = "{0}/{1}/{2}/";
            // The trailing slash lets a bundle name be appended directly when building the
            // download URL, giving streamingAssetsPath + "/AssetBundles/" + platform + "/" + name.
            _baseDownloadingURL = string.Format(url, Application.streamingAssetsPath, "AssetBundles", Utility.GetPlatformName());
        }

        public Task InitializeAsync()
        {
            // Callers must await this task before loading any other bundle, because
            // LoadAssetBundleAsync throws while _assetBundleManifest is still null.
            return TaskHelper.StartCoroutine(InitializeIterator(Utility.GetPlatformName()));
        }

        private IEnumerator InitializeIterator(string manifestAssetBundleName)
        {
            // The manifest bundle is loaded with the manifest flag set. That skips the manifest
            // check and the dependency step, both of which need the manifest this step is loading.
            var loadAssetBundleTask = LoadAssetBundleAsync(manifestAssetBundleName, isLoadingAssetBundleManifest: true);

            yield return loadAssetBundleTask;

            var assetBundle = loadAssetBundleTask.Result.AssetBundle;

            var assetFileNames = assetBundle.GetAllAssetNames();
            Debug.Log(assetFileNames);
            // Loads the object named "AssetBundleManifest" from that bundle. Its result is what
            // later calls to GetAllDependencies use.
            var task = TaskHelper.StartCoroutine<UnityEngine.Object>(c => LoadAssetIterator(c, assetBundle, "AssetBundleManifest", typeof(AssetBundleManifest)));

            yield return task;

            _assetBundleManifest = (AssetBundleManifest)task.Result;
        }

        /// <summary>
        /// Load AssetBundle and its dependencies.
        /// </summary>
        /// <param name="assetBundleName">AssetBundle name to load</param>
        /// <param name="isLoadingAssetBundleManifest">Whether is loading AssetBundleManifest or not</param>
        /// <returns></returns>
        private Task<LoadedAssetBundle> LoadAssetBundleAsync(string assetBundleName, bool isLoadingAssetBundleManifest = false)
        {
            Debug.Log("Loading Asset Bundle " + (isLoadingAssetBundleManifest ? "Manifest: " : ": ")
                      + assetBundleName);

            // This throws synchronously from the call itself, not as a faulted task, if
            // initialization has not finished.
            if (!isLoadingAssetBundleManifest && _assetBundleManifest == null)
            {
                throw new Exception("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            }

            return TaskHelper.StartCoroutine<LoadedAssetBundle>(c => LoadAssetBundleIterator(c, assetBundleName, isLoadingAssetBundleManifest));
        }

        /// <summary>
        /// setResult is called before the dependency bundles are loaded. The dependencies then load
        /// later in the same coroutine.
        /// </summary>
        private IEnumerator LoadAssetBundleIterator(Action<LoadedAssetBundle> setResult, string assetBundleName,
            bool isLoadingAssetBundleManifest)
        {
            var t = LoadAssetBundleInternalAsync(assetBundleName);
            yield return t;
            setResult(t.Result);

            if (!isLoadingAssetBundleManifest)
            {
                yield return LoadDependenciesIterator(assetBundleName);
            }
        }

        /// <summary>
        /// Load AssetBundle and cache.
        /// </summary>
        /// <param name="assetBundleName">AssetBundle name to load</param>
        /// <returns></returns>
        private Task<LoadedAssetBundle> LoadAssetBundleInternalAsync(string assetBundleName)
        {
            // Trying to retrieve duplicated asset bundle from cache dictionary.
            LoadedAssetBundle loadedAssetBundle = null;
            // Order matters here: the cache is checked before in-progress downloads, so a bundle
            // that has finished downloading is served from the cache and gains a reference.
            _loadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);
            if (loadedAssetBundle != null)
            {
                loadedAssetBundle.AddReferencedCount();
                return Task.FromResult(loadedAssetBundle);
            }

            // Trying to return same downloading task WWW object when multiple load asset bundle requests already called.
            Task<LoadedAssetBundle> downloadTask;
            // A second request for a bundle that is still downloading gets the same task, so the
            // file is not downloaded twice.
            if (_downloadingTasks.TryGetValue(assetBundleName, out downloadTask))
            {
                return downloadTask;
            }

            // When not loaded asset bundle and not working downloading task, make new downloading object.
            var task = TaskHelper.StartCoroutine<LoadedAssetBundle>(c => LoadAssetBundleInternalIterator(c, assetBundleName));

            // Registering before the coroutine finishes is what lets concurrent requests find this
            // task at the check above.
            _downloadingTasks.Add(assetBundleName, task);

            task.OnSuccess(r =>
            {
                // Dictionary.Add throws on a duplicate key. The cache check at the start of this
                // method keeps a second download of the same name from starting.
                _loadedAssetBundles.Add(assetBundleName, r);
            });

            return task;
        }

        private IEnumerator LoadAssetBundleInternalIterator(Action<LoadedAssetBundle> setResult, string assetBundleName)
        {
            var url = _baseDownloadingURL + assetBundleName;

            var www = new WWW(url);

            yield return www;

            // A transport error is raised as an exception from inside the coroutine, with the
            // bundle name, the URL and the WWW error text.
            if (www.error != null)
            {
                throw new Exception(string.Format("Failed downloading bundle {0} from {1}: {2}", assetBundleName, url, www.error));
            }
            if (www.isDone)
            {
                var assetBundle = www.assetBundle;
                // A download that succeeds but is not a readable bundle gives a null assetBundle,
                // which is also treated as a failure.
                if (assetBundle == null)
                {
                    throw new Exception(string.Format("{0} is not a valid asset bundle.", assetBundleName));
                }

                setResult(new LoadedAssetBundle(assetBundle));
            }
        }

        private IEnumerator LoadDependenciesIterator(string assetBundleName)
        {
            if (_assetBundleManifest == null)
            {
                throw new Exception("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            }
            // Get dependecies from the AssetBundleManifest object..
            var dependencies = _assetBundleManifest.GetAllDependencies(assetBundleName);

            if (dependencies.Length == 0)
            {
                yield break;
            }

            // Each dependency is awaited before the next one starts. Each one goes through
            // LoadAssetBundleInternalAsync, so it uses the cache and shared downloads as well.
            for (int i = 0; i < dependencies.Length; i++)
            {
                yield return LoadAssetBundleInternalAsync(dependencies[i]);
            }
        }

        /// <summary>
        /// Get all asset names contained in the AssetBundle.
        /// </summary>
        /// <param name="assetBundleName">AssetBundle as "all in one asset bundle" name</param>
        /// <returns></returns>
        public Task<string[]> GetAllAssetNamesAsync(string assetBundleName)
        {
            Debug.Log("from " + assetBundleName + " bundle");

            // This goes through the full load path, so the named bundle and its dependencies are
            // loaded or referenced before their names are read.
            return LoadAssetBundleAsync(assetBundleName).OnSuccess(r => r.AssetBundle.GetAllAssetNames());
        }

        /// <summary>
        /// A synchronous lookup that never starts a download. It returns null unless a previous
        /// async load has already placed the bundle in the cache.
        /// </summary>
        public UnityEngine.Object LoadAsset(string assetBundleName, string path, Type type)
        {
            LoadedAssetBundle loadedAssetBundle = null;
            _loadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);
            if (loadedAssetBundle == null)
            {
                return null;
            }

            return loadedAssetBundle.AssetBundle.LoadAsset(path, type);
        }

        public UnityEngine.Object[] LoadAssetAll(string assetBundleName, string path, Type type)
        {
            LoadedAssetBundle loadedAssetBundle = null;
            _loadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle);

            if (loadedAssetBundle == null)
            {
                return null;
            }

            // LoadAssetWithSubAssets returns the main asset together with its sub-assets, for
            // example the sprites inside a texture.
            return loadedAssetBundle.AssetBundle.LoadAssetWithSubAssets(path, type);
        }

        public Task<UnityEngine.Object> LoadAssetAsync(string assetBundleName, string path, Type type)
        {
            Debug.Log("Loading " + path + " from " + assetBundleName + " bundle");
            // Chains two steps: the bundle is loaded and its reference counted first, then the
            // asset is read from it asynchronously.
            return LoadAssetBundleAsync(assetBundleName)
                .OnSuccessWithTask(r =>
                    TaskHelper.StartCoroutine<UnityEngine.Object>(c => LoadAssetIterator(c, r.AssetBundle, path, type)));
        }

        private IEnumerator LoadAssetIterator(Action<UnityEngine.Object> setResult, AssetBundle assetBundle, string assetPath, Type type)
        {
            var req = assetBundle.LoadAssetAsync(assetPath, type);
            // The coroutine waits until Unity reports the load request as done before it reads
            // req.asset.
            yield return new WaitWhile(() => !req.isDone);
            setResult(req.asset);
        }

        #endregion
    }
}
