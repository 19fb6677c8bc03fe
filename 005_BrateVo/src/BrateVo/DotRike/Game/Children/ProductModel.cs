using System.Linq;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Products bought with gold, medals or in the store, and what buying one gives: a character,
	/// dungeon or expedition unlocked, a larger storehouse, the boost item, no ad banner, an
	/// expedition ticket or a shop item.
	/// </summary>
	public class ProductModel
	{
		readonly GameModel _game;

		public ProductModel(GameModel game)
		{
			_game = game;
		}

		public INotifyItemChangedItem<int> Gold => _game.ItemModel.Gold;
		public INotifyItemChangedItem<int> Medal => _game.ItemModel.Medal;

		/// <summary>
		/// Buys a product priced in gold; refused (false, nothing paid) for another price or
		/// when gold is short.
		/// </summary>
		public bool PurchaseWithGold(ProductMaster master)
		{
			var price = master.Price as PriceGold;
			if (price == null || !_game.ItemModel.SpendGold(price.Value)) return false;
			Give(master);
			return true;
		}

		/// <summary>
		/// Buys a product priced in medals; refused (false, nothing paid) for another price or
		/// when medals are short.
		/// </summary>
		public bool PurchaseWithMedal(ProductMaster master)
		{
			var price = master.Price as PriceMedal;
			if (price == null || !_game.ItemModel.SpendMedal(price.Value)) return false;
			Give(master);
			return true;
		}

		/// <summary>
		/// Pays a medal price for something the caller gives (a dungeon shop item); refused
		/// (false, nothing paid) when medals are short.
		/// </summary>
		public bool PurchaseWithMedal(PriceMedal price)
		{
			return _game.ItemModel.SpendMedal(price.Value);
		}

		/// <summary>
		/// A store purchase has been paid: gives the product.
		/// </summary>
		public void Purchase(int productMasterId)
		{
			var master = _game.Masters.GetProduct(productMasterId);
			if (master != null) Give(master);
		}

		void Give(ProductMaster master)
		{
			if (master.CharacterMaster != null) _game.CharacterModel.Unlock(master.CharacterMaster.Id);
			if (master.DungeonMaster != null) _game.DungeonModel.Unlock(master.DungeonMaster.Id);
			if (master.ExpeditionMaster != null) _game.ExpeditionModel.Unlock(master.ExpeditionMaster.Id);
			if (master.GameSettingMasterDungeon != null) _game.HomeModel.PurchaseBoostItem();
			if (master.GameSettingMasterHome != null) _game.HomeModel.UnlockHideAdBanner();
			if (master.ExpeditionTicketMaster != null) _game.ExpeditionModel.AddTicket(1);
			if (master.ShopMaster != null) _game.ItemModel.Receive(master.ShopMaster.Item);
			if (master.GameSettingMasterStorehouse != null)
			{
				var sync = _game.SyncResult;
				sync.PurchasedExtendStorehouseCapacityProductMasterIds = (sync.PurchasedExtendStorehouseCapacityProductMasterIds ?? new Id[0]).Concat(new[] { new Id(master.Id) }).ToArray();
				_game.SaveSyncResult();
			}
		}
	}
}
