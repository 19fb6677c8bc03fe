/*
 * Declares asynchronous cloud storage of one byte array. Write and Delete return a
 * CloudStorageRequestStatus, and Read returns a CloudStorageReadResult.
 */
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
    public interface ICloudStorage
    {
        Task<CloudStorageRequestStatus> Write(byte[] data);

        /// <returns>読み込んだデータがnull出ない時は保存していたデータ、nullの時は保存していない時</returns>
        Task<CloudStorageReadResult> Read();
        Task<CloudStorageRequestStatus> Delete();
    }
}
