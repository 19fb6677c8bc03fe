/*
 * Stores one save blob in Google Play Games saved games under a fixed name, implementing
 * ICloudStorage. Each public operation chains onto the social controller's AuthAsync(true). It
 * then opens the saved game with automatic conflict resolution, and only from the open callback
 * does it go on to commit, read or delete. The Play Games API answers through callbacks, so every
 * operation bridges them into the returned Task with a TaskCompletionSource.
 * ToCloudStorageRequestStatus turns the platform status into a message that is null only on
 * success.
 */
using System;
using System.Threading.Tasks;

using GeneratedCommon.Tasks;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace BrateVo.DotRike {
    public class AndroidCloudStorage : ICloudStorage {

        /// <summary>
        /// Fixed saved-game name shared by Write, Read and Delete, so all three act on the same
        /// single slot.
        /// </summary>
        private const string CloudFileName = "dotrike_savedata";
        private readonly SocialController _socialController;

        public AndroidCloudStorage(SocialController socialController) {
            _socialController = socialController;

            // Saved games are enabled in the configuration because every operation here goes
            // through PlayGamesPlatform.Instance.SavedGame; the instance is initialized with this
            // config before Activate makes it the active platform.
            var config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
        }

        /// <summary>
        /// Opens the named saved game, reading from the local cache when possible and otherwise
        /// from the network. If copies conflict, the one with the longest play time is kept, and
        /// the callback receives the resulting status and metadata.
        /// </summary>
        void Open(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
            var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.OpenWithAutomaticConflictResolution(
                filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                callback
            );
        }

        void CommitUpdate(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // Play time is raised to the next whole minute above the stored value, e.g. 12.7
            // minutes becomes floor(12.7) + 1 = 13. A freshly committed copy therefore has more
            // play time than the one it replaced, which is what UseLongestPlaytime in Open prefers
            // on a conflict.
            builder.WithUpdatedPlayedTime(TimeSpan.FromMinutes(Math.Floor(game.TotalTimePlayed.TotalMinutes) + 1));
            // The description records the local commit time; Read hands it back as
            // CloudStorageReadResult.Description.
            builder.WithUpdatedDescription("Saved at: " + DateTime.Now);
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.CommitUpdate(game, updatedMetadata, savedData, callback);
        }

        /// <summary>
        /// Maps a platform status to the portable status: Success yields a null message, so
        /// IsSuccess is true, and any value not listed here falls to the default message.
        /// </summary>
        static CloudStorageRequestStatus ToCloudStorageRequestStatus(SavedGameRequestStatus status) {
            string errorMessage = null;
            switch (status) {
                case SavedGameRequestStatus.Success:
                    errorMessage = null;
                    break;
                case SavedGameRequestStatus.AuthenticationError:
                    errorMessage = "A error related to authentication. This is probably due to the user being signed out before the request could be issued.";
                    break;
                case SavedGameRequestStatus.BadInputError:
                    errorMessage = "The request failed because it was given bad input (e.g. a filename with 200 characters).";
                    break;
                case SavedGameRequestStatus.TimeoutError:
                    errorMessage = "The request failed due to a timeout.";
                    break;
                default:
                    errorMessage = "An unexpected internal error. Check the log for error messages.";
                    break;
            }

            return new CloudStorageRequestStatus(errorMessage);
        }

        public Task<CloudStorageRequestStatus> Write(byte[] data) {
            return _socialController.AuthAsync(true)
                .OnSuccessWithTask(() => {
                    // The completion source turns the open-then-commit callback chain into the
                    // Task returned here; TrySetResult keeps only the first result set.
                    var tcs = new TaskCompletionSource<CloudStorageRequestStatus>();

                    Action<SavedGameRequestStatus, ISavedGameMetadata> writeCallback = (status, game) => {
                        ConditionalDebug.Log("Write writeCallback: " + status);
                        tcs.TrySetResult(ToCloudStorageRequestStatus(status));
                    };

                    Action<SavedGameRequestStatus, ISavedGameMetadata> openCallback = (status, game) => {
                        ConditionalDebug.Log("Write openCallback: " + status);
                        if (status == SavedGameRequestStatus.Success) {
                            // Committing needs the metadata from a successful open; the commit's
                            // own status then completes the task.
                            CommitUpdate(game, data, writeCallback);
                        }
                        else {
                            // If the open fails nothing is written and the open status is
                            // reported.
                            tcs.TrySetResult(ToCloudStorageRequestStatus(status));
                        }
                    };

                    ConditionalDebug.Log("Write Open");
                    Open(CloudFileName, openCallback);

                    return tcs.Task;
                });
        }

        public Task<CloudStorageReadResult> Read() {
            return _socialController.AuthAsync(true)
                .OnSuccessWithTask(() => {
                    var tcs = new TaskCompletionSource<CloudStorageReadResult>();

                    // Captured by the open callback so the later read callback can attach the
                    // saved game's description and last-modified time to the data.
                    ISavedGameMetadata meta = null;
                    Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) => {
                        ConditionalDebug.Log("Read readBinaryCallback: " + status);
                        tcs.TrySetResult(new CloudStorageReadResult(ToCloudStorageRequestStatus(status), meta.Description, meta.LastModifiedTimestamp, data));
                    };

                    Action<SavedGameRequestStatus, ISavedGameMetadata> openCallback = (status, game) => {
                        ConditionalDebug.Log("Read openCallback: " + status);
                        meta = game;
                        if (status == SavedGameRequestStatus.Success) {
                            // ReadBinaryData is issued only after a successful open, so meta is
                            // already set when readBinaryCallback runs.
                            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);
                        }
                        else {
                            // On a failed open the result carries only the status, leaving
                            // description, timestamp and data unset.
                            tcs.TrySetResult(new CloudStorageReadResult(ToCloudStorageRequestStatus(status)));
                        }
                    };

                    ConditionalDebug.Log("Read Open");
                    Open(CloudFileName, openCallback);

                    return tcs.Task;
                });
        }

        public Task<CloudStorageRequestStatus> Delete() {
            return _socialController.AuthAsync(true)
                .OnSuccessWithTask(() => {
                    var tcs = new TaskCompletionSource<CloudStorageRequestStatus>();

                    Action<SavedGameRequestStatus, ISavedGameMetadata> openCallback = (status, game) => {
                        ConditionalDebug.Log("Delete openCallback: " + status);
                        if (status == SavedGameRequestStatus.Success) {
                            PlayGamesPlatform.Instance.SavedGame.Delete(game);
                        }
                        // The task completes right after the delete is requested, using the open
                        // status; the Delete call takes no callback here, so success reflects the
                        // open.
                        tcs.TrySetResult(ToCloudStorageRequestStatus(status));
                    };

                    ConditionalDebug.Log("Delete Open");
                    Open(CloudFileName, openCallback);

                    return tcs.Task;
                });
        }
    }
}
