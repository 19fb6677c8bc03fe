/*
 * Keeps one ContentCache per key. Each cache is built from a prefab fetched by the async loader
 * and parented under the cache layer. GetContentAsync lets concurrent callers for the same key
 * share one pending build task, and starts a new build only after a build ends faulted or
 * canceled. ReleaseContent returns an instance to its key's cache, and waits for the build first
 * if it is still pending. DisposeAsync sets the dictionary to null. After that, GetContentAsync
 * throws and ReleaseContent destroys the instance directly.
 */
using GeneratedCommon.Tasks;
using SystemAsync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Task = System.Threading.Tasks.Task;

namespace WelneLio.UI.Cache
{
    public class ContentCacheMap<TKey, TContentType> : SystemAsync.IAsyncDisposable
        where TContentType : Component
    {
        private AsyncFunc<TKey, TContentType> _prefabLoader;
        private Transform _cacheLayer;
        /// <summary>
        /// Stores the build task rather than the finished cache, so callers that arrive during a
        /// load await the same load. A null dictionary marks the map as disposed.
        /// </summary>
        private Dictionary<TKey, Task<ContentCache<TContentType>>> _cacheDictionary =
            new Dictionary<TKey, Task<ContentCache<TContentType>>>();

        public ContentCacheMap(AsyncFunc<TKey, TContentType> prefabLoader, Transform cacheLayer)
        {
            _prefabLoader = prefabLoader;
            _cacheLayer = cacheLayer;
        }

        public async Task<TContentType> GetContentAsync(TKey key, GameObject parent, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (_cacheDictionary == null)
                    throw new TaskCanceledException();

                // A build that is still running, or that succeeded, is reused. A build that ended
                // faulted or canceled is replaced.
                if (!_cacheDictionary.TryGetValue(key, out Task<ContentCache<TContentType>> task) ||
                    task.IsCompleted && task.Status != TaskStatus.RanToCompletion)
                {
                    task = GetContentCacheAsync(key, ct);
                    _cacheDictionary[key] = task;
                }

                // The empty continuation waits for the task without rethrowing its fault or
                // cancellation, so the task's status can be checked afterwards.
                await task.ContinueWith(_ => { });

                // The shared build may have been canceled by another caller's token while this
                // caller's token is still live. In that case the loop runs again and starts a
                // fresh build.
                if (!ct.IsCancellationRequested && task.IsCanceled)
                    continue;

                return task.Result.GetContent(parent);
            }

            throw new TaskCanceledException();
        }

        private async Task<ContentCache<TContentType>> GetContentCacheAsync(TKey key, CancellationToken ct)
        {
            var prefab = await _prefabLoader(key, ct);

            ct.ThrowIfCancellationRequested();

            return new ContentCache<TContentType>(1, prefab.gameObject, _cacheLayer.gameObject);
        }

        public void ReleaseContent(TKey key, TContentType content)
        {
            if (_cacheDictionary == null)
            {
                ContentCache<TContentType>.DestroyCache(content);
                return;
            }

            // Releasing content under a key that was never requested throws.
            if (!_cacheDictionary.TryGetValue(key, out var task))
                throw new InvalidOperationException("Not construct ContentCache : " + key);

            if (task.Status == TaskStatus.RanToCompletion)
            {
                task.Result.ReleaseContent(content);
            }
            else
            {
                task
                    .OnSuccess(x => x.ReleaseContent(content))
                    .FireAndForget();
            }
        }

        public async Task DisposeAsync()
        {
            if (_cacheDictionary != null)
            {
                // The clear tasks are started before the dictionary is set to null. From then on,
                // releases destroy content directly while pending builds finish and are cleared.
                var clearTask = Task.WhenAll(_cacheDictionary.Values.Select(x => ClearCache(x)).ToArray());
                _cacheDictionary.Clear();
                _cacheDictionary = null;
                await clearTask;
            }
        }

        private static async Task ClearCache(Task<ContentCache<TContentType>> task)
        {
            // A completed build is cleared at once. A faulted or canceled build holds no cache, so
            // there is nothing to clear.
            if (task.IsCompleted)
            {
                if (task.Status == TaskStatus.RanToCompletion)
                    task.Result.ClearCache();
                return;
            }

            try
            {
                // A pending build is awaited and then cleared. Cancellation is ignored, and any
                // other fault reaches DisposeAsync.
                var item = await task;
                item.ClearCache();
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
