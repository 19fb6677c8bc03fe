using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The shop: its lineup (the shop items unlocked and not sold out; new ones are marked until
	/// the lineup is updated), buying with gold into the bag, and medals earned by watching ads
	/// during the campaign hours.
	/// </summary>
	public class ShopModel
	{
		readonly GameModel _game;
		readonly Subject<IEnumerable<ShopMaster>> _sellingItemChanged = new Subject<IEnumerable<ShopMaster>>();

		public ShopModel(GameModel game)
		{
			_game = game;
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;
		ItemModel ItemModel => _game.ItemModel;

		public INotifyItemChangedItem<int> Gold => ItemModel.Gold;
		public INotifyItemChangedItem<int> Medal => ItemModel.Medal;
		public INotifyItemChangedInventory<Item> BaggageItems => ItemModel.BaggageItems;

		public int GetBaggageCapacity(int characterMasterId) => ItemModel.GetBaggageCapacity(characterMasterId);

		/// <summary>
		/// The lineup; IsNew marks the items not in the lineup the player saw last.
		/// </summary>
		public IEnumerable<ShopMaster> SellingItems
		{
			get
			{
				var lineup = Masters.Shops.Where(IsSelling).OrderBy(x => x.Order).ToArray();
				foreach (var master in lineup) master.IsNew = !Sync.ShopLineupIds.Has(master.Id);
				return lineup;
			}
		}

		public IObservable<IEnumerable<ShopMaster>> SellingItemChanged => _sellingItemChanged;

		/// <summary>
		/// Takes the present lineup as seen (no longer new) and announces it.
		/// </summary>
		public void UpdateLineup()
		{
			Sync.ShopLineupIds = Masters.Shops.Where(IsSelling).Select(x => new Id(x.Id)).ToArray();
			_game.SaveSyncResult();
			_sellingItemChanged.OnNext(SellingItems);
		}

		bool IsSelling(ShopMaster master)
		{
			var gold = master as ShopMasterGold;
			return _game.DungeonModel.IsConditionMet(master.UnlockCondition)
				&& !(gold != null && gold.SellingType == SellingType.JustOnce && Sync.PurchasedShopMasterIds.Has(master.Id));
		}

		/// <summary>
		/// Buys a shop item with gold into the bag of the character last selected; refused (false,
		/// nothing paid) when it is not for sale, gold is short or the bag is full.
		/// </summary>
		public bool BuyItem(ShopMasterGold master)
		{
			var characterMasterId = Sync.LatestSelectedCharacterId ?? 0;
			if (!IsSelling(master) || Gold.Item < master.SellingPrice || ItemModel.IsBaggageFull(characterMasterId)) return false;

			ItemModel.SpendGold(master.SellingPrice);
			ItemModel.AddToBaggage(ItemModel.CreateItem(master.Item.ItemMasterId, master.Item.Value), characterMasterId);
			Sync.PurchasedShopMasterIds = Sync.PurchasedShopMasterIds.With(master.Id);
			_game.SaveSyncResult();
			if (master.SellingType == SellingType.JustOnce) _sellingItemChanged.OnNext(SellingItems);
			return true;
		}

		/// <summary>
		/// The item is worn: equipment, or a headgear of some character.
		/// </summary>
		public bool CanEquipShopItem(ShopMaster master)
		{
			var itemMaster = master.Item.ItemMaster;
			CharacterMaster character;
			return itemMaster.Type.CanEquip() || itemMaster.Type == ItemCategoryType.Headgear && ItemModel.TryGetCharacterMaster(itemMaster.Id, out character);
		}

		#region ads

		/// <summary>
		/// The ad slots of the campaign under way, watched or not; outside the campaign hours all
		/// count as watched.
		/// </summary>
		public IEnumerable<bool> GetAdViewers()
		{
			var limit = Masters.ShopSettingMaster?.MedalAcquisitionUpperLimit ?? 0;
			var watched = GetWatchedCount(DateTimeOffset.Now);
			return Enumerable.Range(0, limit).Select(i => watched == null || i < watched.Value);
		}

		/// <summary>
		/// An ad was watched to its end: a medal for it, while the campaign has slots left.
		/// </summary>
		public void WatchedAd(int index)
		{
			var now = DateTimeOffset.Now;
			var watched = GetWatchedCount(now);
			if (watched == null || watched.Value >= (Masters.ShopSettingMaster?.MedalAcquisitionUpperLimit ?? 0)) return;
			Sync.AdWatchedDateTimes = (Sync.AdWatchedDateTimes ?? new AdWatchedDateTime[0]).Concat(new[] { new AdWatchedDateTime(now) }).ToArray();
			ItemModel.AddMedal(1);
		}

		/// <summary>
		/// When the next campaign starts (its slots are new then); false without campaign hours.
		/// </summary>
		public bool TryGetNextCampaignTime(out DateTimeOffset time)
		{
			var now = DateTimeOffset.Now;
			var starts = GetTimeZones().Select(x => HourOf(now, x.StartHour)).Select(x => x > now ? x : x.AddDays(1)).ToArray();
			time = starts.DefaultIfEmpty().Min();
			return starts.Length > 0;
		}

		/// <summary>
		/// The ads watched since the start of the campaign under way; null outside the campaign hours.
		/// </summary>
		int? GetWatchedCount(DateTimeOffset now)
		{
			var starts = GetTimeZones().Where(x => x.WithinRange(now.Hour)).Select(x => HourOf(now, x.StartHour)).Select(x => x <= now ? x : x.AddDays(-1)).ToArray();
			if (starts.Length == 0) return null;
			var start = starts.Max();
			return (Sync.AdWatchedDateTimes ?? new AdWatchedDateTime[0]).Count(x => x.WatchedDateTime >= start && x.WatchedDateTime <= now);
		}

		IEnumerable<CampaignTimeZone> GetTimeZones() => Masters.ShopSettingMaster?.TimeZones ?? new CampaignTimeZone[0];

		static DateTimeOffset HourOf(DateTimeOffset day, int hour) => new DateTimeOffset(day.Date.AddHours(hour), day.Offset);

		#endregion
	}
}
