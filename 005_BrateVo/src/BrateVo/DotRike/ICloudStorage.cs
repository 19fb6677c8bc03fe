/*
 * Defines the storage contract shared by the Play Games and local-file back ends: one blob that
 * can be written, read and deleted asynchronously, with results carried as status objects.
 */
using System;
using System.Threading.Tasks;

namespace BrateVo.DotRike {
    public interface ICloudStorage {
        Task<CloudStorageRequestStatus> Delete();
        Task<CloudStorageReadResult> Read();
        Task<CloudStorageRequestStatus> Write(byte[] data);
    }

    public class CloudStorageReadResult {

        public CloudStorageRequestStatus Status { get; private set; }
        public string Description { get; private set; }
        public DateTimeOffset? LastModifiedTimestamp { get; private set; }
        public byte[] Data { get; private set; }

        /// <summary>
        /// Failure form: description, timestamp and data stay null.
        /// </summary>
        public CloudStorageReadResult(CloudStorageRequestStatus status) {
            Status = status;
        }

        public CloudStorageReadResult(CloudStorageRequestStatus status, string description, DateTimeOffset lastModifiedTimestamp, byte[] data) {
            Status = status;
            Description = description;
            LastModifiedTimestamp = lastModifiedTimestamp;
            Data = data;
        }
    }

    public class CloudStorageRequestStatus {
        /// <summary>
        /// Success is the absence of a message, so both null and an empty string count as success,
        /// and the parameterless constructor builds a success status.
        /// </summary>
        public bool IsSuccess { get { return string.IsNullOrEmpty(ErrorMessage); } }
        public string ErrorMessage { get; private set; }

        public CloudStorageRequestStatus(string errorMessage = null) {
            ErrorMessage = errorMessage;
        }
    }
}
