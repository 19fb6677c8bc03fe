/*
 * Loads a value of type T, preferring the file at the local path and falling back to an async
 * loader whose result is then serialized back to that file. A sibling file with a .version suffix
 * records which version the data file belongs to, and a mismatch deletes the data file so the next
 * read goes to the loader. GetAsync with noCache false checks the version; with true it clears
 * both files. Either way the first load task is kept and shared by later calls on the same
 * instance.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;
using SystemAsync;

namespace WelneLio.Storage {

    /// <summary>
    /// A generic implementation for version checking and loading from local cache.
    /// </summary>
    /// <typeparam name="T">Type to load.</typeparam>
    public class LocalCache<T> {
        private readonly IStorage _storage;

        private readonly string _localPath;

        private readonly AsyncFunc<string, T> _loader;

        private readonly ISerializerFactory _serializer;

        private readonly Action<T> _onDeserialize;

        private const string versionPostfix = ".version";

        /// <summary>
        /// Once set, every later GetAsync on this instance awaits this task, whatever version or
        /// token it is given.
        /// </summary>
        private Task<T> _task = null;

        public LocalCache(AsyncFunc<string, T> loader, IStorage storage, ISerializerFactory serializer, 
            Action<T> onDeserialize, string localPath) {
            _loader = loader;
            _storage = storage;
            _serializer = serializer;
            _onDeserialize = onDeserialize;
            _localPath = localPath;
        }

        public void CheckVersion(string version) {
            var versionPath = _localPath + versionPostfix;
            CheckVersion(version, versionPath);
        }

        public void CheckVersion(string version, string path) {
            // Any exception while reading the version file falls through to the mismatch path.
            try {
                // A null or empty version never counts as a match, so the data file is dropped and
                // the version file rewritten.
                if (_storage.Exists(path) && !String.IsNullOrEmpty(version)) {
                    var result = _storage.ReadString(path);
                    // matches, we are fine.
                    if (result == version) return;
                }
                // continue
            }
            catch { 
            }
            // if mismatch, let's reset the version and data, try loading anotherway.
            if (_storage.Exists(_localPath)) {
                _storage.Delete(_localPath);
            }
            // The requested version is recorded before any data is loaded, so a later check with
            // the same version keeps the data file written next.
            _storage.Write(path, version);
        }

        public void Clear() {
            if (_storage.Exists(_localPath)) _storage.Delete(_localPath);
            var verPath = _localPath + versionPostfix;
            if (_storage.Exists(verPath)) _storage.Delete(verPath);
        }

        public async Task<T> GetAsync(string version, bool noCache, CancellationToken ct = default(CancellationToken)) {
            if (noCache) {
                // Clear removes both the data and version files and writes no new version file.
                Clear();
            } else {
                CheckVersion(version);
            }
            return await GetAsync(version, ct);
        }

        public async Task<T> GetAsync(string version, CancellationToken ct = default(CancellationToken)) {
            // Only the first call's version and token are used; later calls reuse this task,
            // including a failed one.
            if (_task == null) _task = GetAsyncInternal(version, ct);
            return await _task;
        }

        private async Task<T> GetAsyncInternal(string version, CancellationToken ct) {
            if (_storage.Exists(_localPath)) {
                // simple parse for performance
                try {
                    // Deserialize errors are swallowed, so an unreadable or partly written file
                    // falls through to the loader.
                    using (Stream s = _storage.OpenRead(_localPath)) {
                        var result = _serializer.Deserialize<T>(s);
                        if (_onDeserialize != null) _onDeserialize(result);
                        return result;
                    }
                }
                catch { // ignore any exceptions
                    // the file may not have finish writing, this pulls alot of weird exceptions.
                }
            }
            // load from online source
            // on first access, this is the main thread.
            Exception repeatException = null;
            try {
                var result = await _loader(version, ct);
                // The callback runs before the write, so any change it makes to the value is saved
                // to the file as well.
                if (_onDeserialize != null) _onDeserialize(result);
                using (Stream s = _storage.OpenWrite(_localPath)) {
                    _serializer.Serialize(result, s);
                }
                return result;
            }
            catch (Exception ex) {
                var ex2 = ex;
                // clear cache from current
                Clear();
                repeatException = ex2;
            }
            throw new AggregateException(repeatException);
        }

    }
}
