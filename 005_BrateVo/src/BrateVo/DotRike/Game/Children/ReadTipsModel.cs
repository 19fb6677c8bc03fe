using System.Linq;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Which tips of each dungeon the player has read, kept as ReadTips records.
	/// </summary>
	public class ReadTipsModel
	{
		readonly GameModel _game;

		public ReadTipsModel(GameModel game)
		{
			_game = game;
		}

		SyncResult Sync => _game.SyncResult;

		public bool IsUnread(int dungeonMasterId, int tipsId)
		{
			return Sync.ReadTips == null || !Sync.ReadTips.Any(x => x.DungeonId == dungeonMasterId && x.TipsId == tipsId);
		}

		public void SetTipsAsRead(int dungeonMasterId, int tipsId)
		{
			if (!IsUnread(dungeonMasterId, tipsId)) return;
			var tips = Sync.ReadTips ?? new ReadTips[0];
			Sync.ReadTips = tips.Concat(new[] { new ReadTips(tips.Length + 1, dungeonMasterId, tipsId) }).ToArray();
			_game.SaveSyncResult();
		}
	}
}
