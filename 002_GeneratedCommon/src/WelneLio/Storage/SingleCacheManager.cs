/*
 * Keeps one value of type T in memory, loaded either from a fixed instance or through a LocalCache
 * that reads a local file and falls back to an online loader. Load starts a load for a version,
 * reuses the running or finished task when the same version is asked again, and cancels the
 * previous load when the version changes. A failed load clears the stored task and version so the
 * next Load retries. ClearMemory drops the in-memory value and ClearStorage the local files, each
 * independently of the other.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Inventories;
using GeneratedCommon.Collections;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using SystemAsync;

namespace WelneLio.Storage {
    public class SingleCacheManager<T> {
        private readonly IStorage _storage;

        private readonly string _localPath;

        private readonly AsyncFunc<string, T> _getAsync;

        private Task _loadTask;

        private CancellationTokenSource _loadTaskCts;

        private string _loadedVersion;

        /// <summary>
        /// Create cache manager from a single read-only instance.
        /// </summary>
        public SingleCacheManager(T data) {
            // Version and token are ignored; the given instance is always returned.
            _getAsync = (_, __) => Task.FromResult(data);
        }

        /// <summary>
        /// Create local file cache.
        /// </summary>
        /// <param name="loader">Online loader.</param>
        /// <param name="serializer">Data serializer when writing to local.</param>
        /// <param name="onDeserialize">File deserialized callback for custom processing.</param>
        /// <param name="storage">Local store.</param>
        /// <param name="localPath">Local data saving path.</param>
        public SingleCacheManager(AsyncFunc<string, T> loader, ISerializerFactory serializer, Action<T> onDeserialize,
            IStorage storage, string localPath) {
            _storage = storage;
            _localPath = localPath;

            _getAsync = (version, ct) => {
                // A new LocalCache is built per call, so its shared task does not outlive a single
                // load.
                var cache = new LocalCache<T>(loader, _storage, serializer, onDeserialize, _localPath);
                return cache.GetAsync(version, false, ct);
            };
        }

        /// <summary>
        /// Get the instance.
        /// </summary>
        public T Item {
            get; private set;
        }

        public async Task Load(string version, CancellationToken ct = default(CancellationToken)) {
            if (version != _loadedVersion) {
                // Cancelling makes the superseded load throw at its ThrowIfCancellationRequested
                // check instead of overwriting Item.
                if (_loadTaskCts != null) _loadTaskCts.Cancel();
                _loadTask = null;
            }
            if (_loadTask == null) {
                // The new source is kept so a later version change or ClearMemory can cancel this
                // load.
                _loadTaskCts = ct.ToCancellationTokenSourceOneWay();
                _loadTask = LoadInternalAsync(version, _loadTaskCts.Token);
                _loadedVersion = version;
            }
            Exception repeatException = null;
            try {
                await _loadTask;
            }
            catch (Exception ex) { // re throw
                // Resetting task and version on failure makes the next Load, for any version,
                // start a new load rather than await the failed task.
                var ex2 = ex;
                // only re-throw loading info once
                _loadTask = null; _loadedVersion = null;
                repeatException = ex2;
            }
            // The exception is rethrown without wrapping, so a LocalCache failure arrives as its
            // AggregateException.
            if (repeatException != null) throw repeatException;
        }

        private async Task LoadInternalAsync(string version, CancellationToken ct) {
            var data = await _getAsync(version, ct);
            // A load cancelled while fetching stops here and leaves Item unchanged.
            ct.ThrowIfCancellationRequested();
            Item = data;
        }

        public void ClearStorage() {
            // A manager built from a fixed instance has no storage, so there is nothing to clear.
            if (_storage == null) return;
            var cache = new LocalCache<T>(null, _storage, null, null, _localPath);
            cache.Clear();
        }

        public void ClearMemory() {
            if (_loadTaskCts != null) {
                _loadTaskCts.Cancel();
                _loadTaskCts = null;
            }
            // With task and version reset, the next Load starts afresh even for the same version.
            Item = default(T);
            _loadTask = null;
            _loadedVersion = null;
        }
    }
}
