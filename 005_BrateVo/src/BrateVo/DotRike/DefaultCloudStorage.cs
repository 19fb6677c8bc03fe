/*
 * Keeps the save blob as a local file in a CloudStorage folder under Unity's persistent data path,
 * offering the ICloudStorage contract without any network. Each operation runs synchronously and
 * returns an already completed Task.
 */
using System.IO;
using System.Threading.Tasks;

using WelneLio.Storage;

using UnityEngine;

namespace BrateVo.DotRike {
    public class DefaultCloudStorage : ICloudStorage {
        private const string CloudFileName = "dotrike_savedata";

        private IStorage _storage;

        public DefaultCloudStorage() {
            var rootDirPath = Application.persistentDataPath;
            _storage = new LocalFolderStorage(rootDirPath).OpenFolder("CloudStorage");
        }

        public Task<CloudStorageRequestStatus> Write(byte[] data) {
            using (var stream = _storage.OpenWrite(CloudFileName))
            using (var writer = new BinaryWriter(stream)) {
                // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so Read
                // takes the whole stream length as the data size.
                writer.Write(data);
            }
            return Task.FromResult(new CloudStorageRequestStatus());
        }

        public Task<CloudStorageReadResult> Read() {
            CloudStorageReadResult result = null;
            // A missing file yields a non-empty error message, so IsSuccess is false and the
            // result has no data or timestamp.
            if (!_storage.Exists(CloudFileName)) {
                return Task.FromResult(new CloudStorageReadResult(new CloudStorageRequestStatus("ファイルが見つからない")));
            }

            using (var stream = _storage.OpenRead(CloudFileName))
            using (var reader = new BinaryReader(stream)) {
                var data = reader.ReadBytes((int)stream.Length);
                // The disk path is rebuilt from the folder's BasePath so the file's last write
                // time can serve as the timestamp; Description is left empty.
                var fullPath = Path.Combine(((LocalFolderStorage)_storage).BasePath, CloudFileName);
                var lastWriteTime = File.GetLastWriteTime(fullPath);
                result = new CloudStorageReadResult(new CloudStorageRequestStatus(), string.Empty, lastWriteTime, data);
            }
            return Task.FromResult(result);
        }

        public Task<CloudStorageRequestStatus> Delete() {
            _storage.Delete(CloudFileName);

            return Task.FromResult(new CloudStorageRequestStatus());
        }
    }
}
