// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi.SavedGame): saved games kept as files under GAME_DATA_DIR/savedgames.
using System;
using System.Globalization;
using System.IO;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 0,
        UseOriginal = 1,
        UseUnmerged = 2,
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        private readonly string m_Description;
        private readonly TimeSpan? m_PlayedTime;

        private SavedGameMetadataUpdate(Builder builder)
        {
            m_Description = builder.m_Description;
            m_PlayedTime = builder.m_PlayedTime;
        }

        public bool IsDescriptionUpdated { get { return m_Description != null; } }
        public string UpdatedDescription { get { return m_Description; } }
        public bool IsPlayedTimeUpdated { get { return m_PlayedTime.HasValue; } }
        public TimeSpan? UpdatedPlayedTime { get { return m_PlayedTime; } }

        public struct Builder
        {
            internal string m_Description;
            internal TimeSpan? m_PlayedTime;

            public Builder WithUpdatedDescription(string description)
            {
                m_Description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                m_PlayedTime = newPlayedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(this); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    /// <summary>The saved-games service as files: &lt;GAME_DATA_DIR&gt;/savedgames/&lt;name&gt;.bin plus a .meta text file (played seconds, modified time, description).</summary>
    internal sealed class SavedGameFiles : ISavedGameClient
    {
        private readonly Func<bool> m_SignedIn;

        internal SavedGameFiles(Func<bool> signedIn) { m_SignedIn = signedIn; }

        private static string Folder
        {
            get
            {
                var dir = Path.Combine(UnityEngine.Application.persistentDataPath, "savedgames");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Accepts up to 100 characters that the file system allows, unlike the plugin, which
        /// accepts only ASCII letters, digits and the characters - . _ ~ in a saved game name.
        /// </summary>
        private static bool IsValidName(string filename)
        {
            return !string.IsNullOrEmpty(filename) && filename.Length <= 100 && filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// The data source and resolution strategy are ignored, since there is only the one local
        /// copy and so no conflict; the plugin picks between conflicting cloud copies by the
        /// strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!m_SignedIn()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (!IsValidName(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var meta = Metadata.Read(filename);
            if (meta == null)
            {
                meta = new Metadata(filename, "", TimeSpan.Zero, DateTime.Now);
                meta.Write();
                File.WriteAllBytes(Metadata.DataPath(filename), new byte[0]);
            }
            callback(SavedGameRequestStatus.Success, meta);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!m_SignedIn()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !IsValidName(metadata.Filename)) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            var path = Metadata.DataPath(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!m_SignedIn()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || updatedBinaryData == null || !IsValidName(metadata.Filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var updated = new Metadata(
                metadata.Filename,
                updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : metadata.Description,
                updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed,
                DateTime.Now);
            File.WriteAllBytes(Metadata.DataPath(metadata.Filename), updatedBinaryData);
            updated.Write();
            callback(SavedGameRequestStatus.Success, updated);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (metadata == null || !IsValidName(metadata.Filename)) return;
            File.Delete(Metadata.DataPath(metadata.Filename));
            File.Delete(Metadata.MetaPath(metadata.Filename));
        }

        private sealed class Metadata : ISavedGameMetadata
        {
            public Metadata(string filename, string description, TimeSpan played, DateTime modified)
            {
                Filename = filename;
                Description = description ?? "";
                TotalTimePlayed = played;
                LastModifiedTimestamp = modified;
            }

            /// <summary>
            /// Always true here, so a committed game can be read or committed again without
            /// reopening it, unlike the plugin, which closes a saved game on commit and rejects
            /// closed metadata.
            /// </summary>
            public bool IsOpen { get { return true; } }
            public string Filename { get; }
            public string Description { get; }
            public TimeSpan TotalTimePlayed { get; }
            public DateTime LastModifiedTimestamp { get; }

            internal static string DataPath(string filename) { return Path.Combine(Folder, filename + ".bin"); }
            internal static string MetaPath(string filename) { return Path.Combine(Folder, filename + ".meta"); }

            internal void Write()
            {
                File.WriteAllLines(MetaPath(Filename), new[]
                {
                    TotalTimePlayed.TotalSeconds.ToString("R", CultureInfo.InvariantCulture),
                    LastModifiedTimestamp.ToString("o", CultureInfo.InvariantCulture),
                    Description.Replace("\n", " "),
                });
            }

            internal static Metadata Read(string filename)
            {
                var path = MetaPath(filename);
                if (!File.Exists(path)) return null;
                var lines = File.ReadAllLines(path);
                if (lines.Length < 3) return null;
                return new Metadata(
                    filename,
                    lines[2],
                    TimeSpan.FromSeconds(double.Parse(lines[0], CultureInfo.InvariantCulture)),
                    DateTime.Parse(lines[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
            }
        }
    }
}
