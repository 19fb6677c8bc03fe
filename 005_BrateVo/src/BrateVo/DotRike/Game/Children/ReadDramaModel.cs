using System.Linq;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Which stories (dramas) the player has seen, kept as ReadDrama records.
	/// </summary>
	public class ReadDramaModel
	{
		readonly GameModel _game;

		public ReadDramaModel(GameModel game)
		{
			_game = game;
		}

		SyncResult Sync => _game.SyncResult;

		public bool IsUnread(DramaCategory category, int dramaId)
		{
			return Sync.ReadDramas == null || !Sync.ReadDramas.Any(x => x.Category == category && x.DramaId == dramaId);
		}

		/// <summary>
		/// Records the drama as read (by the character last selected); a drama read already stays as it is.
		/// </summary>
		public void SetDramaAsRead(DramaCategory category, int dramaId)
		{
			if (!IsUnread(category, dramaId)) return;
			var dramas = Sync.ReadDramas ?? new ReadDrama[0];
			var read = new ReadDrama(dramas.Length + 1, category, dramaId, Sync.LatestSelectedCharacterId ?? 0);
			Sync.ReadDramas = dramas.Concat(new[] { read }).ToArray();
			_game.SaveSyncResult();
		}

		/// <summary>
		/// The first drama of the category (the drama master of that id) not read yet; null when
		/// all are read.
		/// </summary>
		public int? NextUnreadDramaId(DramaCategory category)
		{
			var dramas = _game.Masters.GetDrama((int)category)?.Dramas ?? new Drama[0];
			return dramas.Where(x => IsUnread(category, x.Id)).Select(x => (int?)x.Id).FirstOrDefault();
		}
	}
}
