using System;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Title settings: the sound settings are saved through OptionModel, and the cloud backup is
    /// built, read and restored through BackupModel.
    /// </summary>
    public class TitleSettingDialogModel : DisposeOnDetachingBindableBase
    {
        private readonly OptionModel _optionModel;
        private readonly DungeonModel _dungeonModel;
        private readonly BackupModel _backupModel;

        public TitleSettingDialogModel(GameModel game, OptionModel optionModel, DungeonModel dungeonModel, BackupModel backupModel, bool isDungeonSuspended)
        {
            _optionModel = optionModel;
            _dungeonModel = dungeonModel;
            _backupModel = backupModel;
            IsDungeonSuspended = isDungeonSuspended;
        }

        /// <summary>
        /// A suspended run blocks both backup and restore, since its data is not in the backup.
        /// </summary>
        public bool IsDungeonSuspended { get; private set; }

        public bool IsTutorialCleared => _dungeonModel.IsTutorialCleared;

        public TimeSpan TotalDungeonPlayTime => TimeSpan.FromSeconds(_dungeonModel.TotalDungeonPlayTimeSeconds);

        public void SaveClientConfig()
        {
            _optionModel.SaveClientConfig();
        }

        /// <summary>
        /// The local save data (sync result, ranking and replays) as one backup record.
        /// </summary>
        public Backup GetBackupData()
        {
            return _backupModel.GetBackupData();
        }

        public byte[] Serialize(Backup backup)
        {
            return _backupModel.Serialize(backup);
        }

        /// <summary>
        /// Null when the cloud holds no data.
        /// </summary>
        public Backup Deserialize(byte[] data)
        {
            return _backupModel.Deserialize(data);
        }

        /// <summary>
        /// Replaces the local save data with the backup.
        /// </summary>
        public void ResetFromBackup(Backup backup)
        {
            _backupModel.ResetFromBackup(backup);
        }
    }
}
