using System.Linq;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The backup kept in the cloud: the saved game, the results of every run and their replays
	/// (the Backup record), and its restoring.
	/// </summary>
	public class BackupModel
	{
		readonly GameModel _game;
		readonly ISerializerFactory _serializer;

		public BackupModel(GameModel game, ISerializerFactory serializer)
		{
			_game = game;
			_serializer = serializer;
		}

		DungeonModel DungeonModel => _game.DungeonModel;

		public Backup GetBackupData()
		{
			var replays = DungeonModel.DungeonReplayStorage;
			return new Backup(_game.SyncResult, DungeonModel.RankingStorage.ToRecord(),
				replays.FileNamePrefixes.Select(x => new BackupReplayData(x, replays.Read(x))).ToArray());
		}

		public byte[] Serialize(Backup backup) => _serializer.SerializeToBytes(backup);

		/// <summary>
		/// The backup in the data; null when there is none.
		/// </summary>
		public Backup Deserialize(byte[] data)
		{
			return data == null || data.Length == 0 ? null : _serializer.Deserialize<Backup>(data);
		}

		/// <summary>
		/// Replaces the saved game, the results and the replays with the backup's.
		/// </summary>
		public void ResetFromBackup(Backup backup)
		{
			var replays = DungeonModel.DungeonReplayStorage;
			foreach (var prefix in replays.FileNamePrefixes.ToArray()) replays.Delete(prefix);
			foreach (var replay in backup.ReplayData ?? new BackupReplayData[0]) replays.Write(replay.FileNamePrefix, replay.DungeonReplayData);
			DungeonModel.RankingStorage.Reset(backup.Ranking);
			_game.ResetSyncResult(backup.SyncResult);
		}
	}
}
