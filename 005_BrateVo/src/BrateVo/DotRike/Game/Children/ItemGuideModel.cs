using System.Linq;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The item guides (ItemGuideMaster): a guide is due when the player first gets an item of
	/// its category or master; the items got are kept in AcquiredItemIds.
	/// </summary>
	public class ItemGuideModel
	{
		readonly GameModel _game;

		public ItemGuideModel(GameModel game)
		{
			_game = game;
		}

		SyncResult Sync => _game.SyncResult;

		public bool IsAcquired(int itemMasterId) => Sync.AcquiredItemIds.Has(itemMasterId);

		/// <summary>
		/// Records the item as got; gives the guide due for it (the first time an item of its
		/// category or master is got), or null.
		/// </summary>
		public ItemGuideMaster Acquire(ItemMaster itemMaster)
		{
			var acquired = Sync.AcquiredItemIds.Values().Select(x => _game.Masters.GetItem(x)).Where(x => x != null).ToArray();
			var guide = _game.Masters.ItemGuides.FirstOrDefault(x => IsFor(x, itemMaster) && !acquired.Any(y => IsFor(x, y)));
			if (!IsAcquired(itemMaster.Id))
			{
				Sync.AcquiredItemIds = Sync.AcquiredItemIds.With(itemMaster.Id);
				_game.SaveSyncResult();
			}
			return guide;
		}

		static bool IsFor(ItemGuideMaster guide, ItemMaster itemMaster)
		{
			return guide.ConditionType == ItemGuideConditionType.Category ? (int)itemMaster.Type == guide.ConditionValue : itemMaster.Id == guide.ConditionValue;
		}
	}
}
