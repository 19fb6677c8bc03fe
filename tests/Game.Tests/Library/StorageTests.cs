/*
 * Tests CacheManager and LocalCache against a LocalFolderStorage. Each test instance gets its own
 * temporary folder, which Dispose deletes. The Load loader counts its calls and puts the requested
 * version into the first entry's name ("av1"), so a test can tell whether data came from the
 * loader or from storage, and for which version.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using GeneratedCommon.Serialization.Binary;
using GeneratedCommon.Serialization.Json;
using SystemAsync;
using WelneLio.Inventories;
using WelneLio.Storage;
using Xunit;

namespace Game.Tests.Library
{
    public class StorageTests : IDisposable
    {
        readonly LocalFolderStorage _storage = new LocalFolderStorage(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
        /// <summary>
        /// Counts how many times the loader actually ran.
        /// </summary>
        int _loads;

        Task<Entry[]> Load(string version, System.Threading.CancellationToken ct)
        {
            _loads++;
            return Task.FromResult(new[] { new Entry(1, "a" + version), new Entry(2, "b") });
        }

        public void Dispose() => _storage.Delete();

        [Fact]
        public async Task CacheManagerLoadsOnceAndReadsTheStoredCopyUntilTheVersionChanges()
        {
            // Every manager shares the same storage and the key "entries", so a new manager sees
            // what an earlier one stored.
            CacheManager<Entry> New() => new CacheManager<Entry>(Load, MessagePackSerializerFactory.Instance, null, _storage, "entries");

            var first = New();
            await first.Load("v1");
            await first.Load("v1");
            // Loading the same version again does not call the loader.
            Assert.Equal((1, "av1"), (_loads, first.GetItem(1).Name));

            var second = New();
            await second.Load("v1");
            // A fresh manager at the same version reads the stored copy without loading. GetItem
            // accepts a plain int or an Identity.
            Assert.Equal((1, "av1", "b"), (_loads, second.GetItem(1.ToIdentity()).Name, second.GetItem(2).Name));

            var third = New();
            await third.Load("v2");
            // A new version runs the loader again, and an unknown key gives null.
            Assert.Equal((2, "av2", null), (_loads, third.GetItem(1).Name, third.GetItem(3)));
        }

        [Fact]
        public async Task LocalCacheReloadsABadFileAndKeepsNothingWhenTheLoaderFails()
        {
            // A stored body that cannot be parsed, but carries a matching version, has to be
            // reloaded.
            _storage.Write("entries", "not json");
            _storage.Write("entries.version", "v1");
            var cache = new LocalCache<Entry[]>(Load, _storage, JsonSerializerFactory.Instance, null, "entries");
            Assert.Equal("av1", (await cache.GetAsync("v1", false))[0].Name);
            // The loader ran once, and the bad file was replaced with the freshly loaded entries
            // as JSON.
            Assert.Equal((1, "[{\"id\":1,\"name\":\"av1\"},{\"id\":2,\"name\":\"b\"}]"), (_loads, _storage.ReadString("entries")));

            AsyncFunc<string, Entry[]> failing = (_, __) => throw new InvalidOperationException("offline");
            var failed = new LocalCache<Entry[]>(failing, _storage, JsonSerializerFactory.Instance, null, "entries");
            var error = await Assert.ThrowsAsync<AggregateException>(() => failed.GetAsync("v2", false));
            Assert.IsType<InvalidOperationException>(error.InnerException);
            // A failed load removes both the data file and its version file, so nothing stale
            // remains.
            Assert.False(_storage.Exists("entries") || _storage.Exists("entries.version"));
        }
    }
}
