/*
 * Serves the resource provider interface from asset bundle content. Each path is prefixed with
 * RootPath and the lookup is handed to AssetBundleAssetLoader. The loader answers synchronously,
 * so its results are wrapped in already-completed tasks. A path the loader does not contain
 * returns a null task rather than an empty or faulted one, and so does a bulk load with no objects
 * of the requested type. Callers must check for null before awaiting.
 */
using System;
using WelneLio.Resource;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike
{
    /// <summary>
    /// バンドル運用で画像、音、データ管理を行うプロバイダクラスです。
    /// </summary>
    public class AssetBundleResourceProvider : IResourceProvider
    {
        public string RootPath { get; set; }

        private string GetFullPath(string path)
        {
            // With RootPath "ui" and path "icon", the full path is "ui/icon". A null RootPath
            // leaves the path unchanged.
            return RootPath == null ? path : RootPath + "/" + path;
        }

        private Task<object> LoadAsyncInternal(string path, Type type)
        {
            var fp = GetFullPath(path);

            if (!AssetBundleAssetLoader.IsContains(fp))
            {
                return null;
            }

            var r = AssetBundleAssetLoader.Load(fp, type);
            return Task.FromResult<object>(r);
        }

        public Task<T> LoadAsync<T>(string path)
        {
            var t = LoadAsyncInternal(path, typeof(T));
            // The null-conditional passes a null task straight through, so a missing path returns
            // null rather than a task.
            return t?.OnSuccess(r => (T)r);
        }

        private Task<IEnumerable<object>> LoadAllAsyncInternal(string path, Type type)
        {
            var fp = GetFullPath(path);

            if (!AssetBundleAssetLoader.IsContains(fp))
            {
                return null;
            }

            // Objects are filtered by the requested type before the cast in LoadAllAsync, so
            // Cast<T> receives only compatible objects.
            var r = AssetBundleAssetLoader.LoadAll<object>(fp).Where(o => type.IsInstanceOfType(o)).ToArray();
            return r.Length == 0 ? null : Task.FromResult((IEnumerable<object>)r);
        }

        public Task<IEnumerable<T>> LoadAllAsync<T>(string path)
        {
            var t = LoadAllAsyncInternal(path, typeof(T));
            return t?.OnSuccess(r => r.Cast<T>());
        }

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion
    }
}
