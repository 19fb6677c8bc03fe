/*
 * Implements ICloudStorage by forwarding every call unchanged to an AndroidCloudStorage built from
 * the given social controller, so callers depend only on the interface.
 */
using System.Threading.Tasks;

namespace BrateVo.DotRike {
    public class CloudStorage : ICloudStorage {

        ICloudStorage _cloudStorage;

        public CloudStorage(SocialController socialController) {
            _cloudStorage = new AndroidCloudStorage(socialController);
        }

        public Task<CloudStorageRequestStatus> Delete() {
            return _cloudStorage.Delete();
        }

        public Task<CloudStorageReadResult> Read() {
            return _cloudStorage.Read();
        }

        public Task<CloudStorageRequestStatus> Write(byte[] data) {
            return _cloudStorage.Write(data);
        }

    }
}
