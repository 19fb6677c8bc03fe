using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Inventories;
using GeneratedCommon.Collections;
using GeneratedCommon.Serialization;
using GeneratedCommon.Tasks;
using SystemAsync;

namespace WelneLio.Storage {

    /// <summary>
    /// Provides a layer of caching file to memory.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CacheManager<T> : IInventory<T> where T : class, IIdentifiable {

        private readonly IStorage _storage;

        private readonly string _localPath;

        private readonly AsyncFunc<string, T[]> _getAsync;

        private CompactDictionary<Identity, T, IdEqualityComparer> _table;

        private Task _loadTask;

        private CancellationTokenSource _loadTaskCts;

        private string _loadedVersion;

        /// <summary>
        /// Create cache manager from a single read-only table.
        /// </summary>
        public CacheManager(T[] data) {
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
        public CacheManager(AsyncFunc<string, T[]> loader, ISerializerFactory serializer, Action<T[]> onDeserialize,
            IStorage storage, string localPath) {
            _storage = storage;
            _localPath = localPath;

            _getAsync = (version, ct) => {
                var cache = new LocalCache<T[]>(loader, _storage, serializer, onDeserialize, _localPath);
                return cache.GetAsync(version, false, ct);
            };
        }

        /// <summary>
        /// Get a single item.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetItem(Identity id) {
            T result;
            // _table is a default struct until a load completes, so IsNull guards lookups made
            // before loading or after ClearMemory.
            return !_table.IsNull && _table.TryGet(id, out result) ? result : null;
        }

        /// <summary>
        /// Get a single item.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetItem(int id) {
            T result;
            return !_table.IsNull && _table.TryGet(id.ToIdentity(), out result) ? result : null;
        }

        /// <summary>
        /// Get all items in current array.
        /// </summary>
        public IEnumerable<T> Items {
            get; private set;
        }

        /// <summary>
        /// Reuses the in-flight or finished load while the version is unchanged; a new version
        /// cancels the previous load and starts over. Callers sharing a version await the same
        /// task.
        /// </summary>
        public async Task Load(string version, CancellationToken ct = default(CancellationToken)) {
            if (version != _loadedVersion) {
                // Cancelling the old source makes the superseded LoadInternalAsync stop before it
                // can overwrite _table with stale data.
                if (_loadTaskCts != null) _loadTaskCts.Cancel();
                _loadTask = null;
            }
            if (_loadTask == null) {
                // The load gets its own source so ClearMemory or a version change can cancel it
                // without touching the caller's token.
                _loadTaskCts = ct.ToCancellationTokenSourceOneWay();
                _loadTask = LoadInternalAsync(version, _loadTaskCts.Token);
                _loadedVersion = version;
            }
            var task = _loadTask;
            Exception repeatException = null;
            try {
                await task;
            }
            catch (Exception ex) { // re throw
                var ex2 = ex;
                // only re-throw loading info once
                if (_loadTask == task) { _loadTask = null; _loadedVersion = null; }
                repeatException = ex2;
            }
            if (repeatException != null) {
                throw new AggregateException(repeatException);
            }
        }

        private async Task LoadInternalAsync(string version, CancellationToken ct) {
            var data = await _getAsync(version, ct);
            // Checked after the await so a load cancelled while fetching never replaces the
            // current table.
            ct.ThrowIfCancellationRequested();
            // The table is only built after the data arrives; until then GetItem returns null for
            // every id.
            _table = new CompactDictionary<Identity, T, IdEqualityComparer>(data.Select(x => new KeyValuePair<Identity, T>(x.Id, x)));
            Items = data;
        }

        public void ClearStorage() {
            // The array-only constructor has no storage, so there is nothing on disk to clear.
            if (_storage == null) return;
            var cache = new LocalCache<T[]>(null, _storage, null, null, _localPath);
            cache.Clear();
        }

        public void ClearMemory() {
            if (_loadTaskCts != null) {
                _loadTaskCts.Cancel();
                _loadTaskCts = null;
            }
            Items = null;
            // Resetting to default makes IsNull true, so GetItem returns null rather than items
            // from the cleared data.
            _table = default(CompactDictionary<Identity, T, IdEqualityComparer>);
            _loadTask = null;
            _loadedVersion = null;
        }
    }
}
