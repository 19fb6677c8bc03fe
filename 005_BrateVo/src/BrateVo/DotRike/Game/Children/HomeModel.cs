using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// What the home screen offers: the gifts (one-time ones once, the daily one once a day), the
	/// fairy's bread, the experience boost, the trophy, the review request, the ad banner and the
	/// next story of each kind.
	/// </summary>
	public class HomeModel
	{
		readonly GameModel _game;
		readonly Subject<Null> _changed = new Subject<Null>();

		public HomeModel(GameModel game)
		{
			_game = game;
			var changed = _changed.Merge(game.SyncResultLoaded);
			HideAdBanner = new SimpleItemHolder<bool>(() => Sync?.IsHideAdBanner ?? false, changed);
			IsBoosting = new SimpleItemHolder<bool?>(() => Sync?.IsBoosting, changed);
			IsAcquiredTrophy = new SimpleItemHolder<bool?>(() => Sync?.IsAcquiredTrophy, changed);
		}

		SyncResult Sync => _game.SyncResult;
		MasterRepository Masters => _game.Masters;

		public INotifyItemChangedItem<bool> HideAdBanner { get; }
		public INotifyItemChangedItem<bool?> IsBoosting { get; }
		public INotifyItemChangedItem<bool?> IsAcquiredTrophy { get; }

		public bool IsPurchasedBoostItem => Sync.PurchasedBoostItem == true;

		public void UnlockHideAdBanner()
		{
			Sync.IsHideAdBanner = true;
			Save();
		}

		public void PurchaseBoostItem()
		{
			Sync.PurchasedBoostItem = true;
			Save();
		}

		public void SetBoost(bool value)
		{
			Sync.IsBoosting = value;
			Save();
		}

		/// <summary>
		/// The rows of the option menu: the menu setting's items but the privacy policy (which the
		/// consent dialogs show), and the ad removal only while the banner is shown.
		/// </summary>
		public IEnumerable<OptionMenu> GetOptionMenuItems()
		{
			return (Masters.OptionMenuSettingMaster?.Items ?? new OptionMenu[0])
				.Where(x => x.Discriminator != OptionMenuType.PrivacyPolicy && !(x.Discriminator == OptionMenuType.HideAdBanner && HideAdBanner.Item))
				.ToArray();
		}

		#region gifts

		/// <summary>
		/// Gives every item of a gift (gold to the purse, items to the storehouse...).
		/// </summary>
		public void ReceiveGift(GiftMaster gift)
		{
			foreach (var item in gift?.Items ?? new RewardItem[0]) _game.ItemModel.Receive(item);
		}

		/// <summary>
		/// The one-time gifts not opened yet.
		/// </summary>
		public IEnumerable<GiftMaster> OneTimeGifts
		{
			get
			{
				var ids = Masters.GiftsSettingMaster?.OneTimeGiftMasterIds ?? new int[0];
				return ids.Where(x => !Sync.OpenedOneTimeGiftIds.Has(x)).Select(x => Masters.GetGift(x)).Where(x => x != null).ToArray();
			}
		}

		/// <summary>
		/// Receives a one-time gift; a second time gives nothing.
		/// </summary>
		public void OpenOneTimeGift(int giftMasterId)
		{
			if (Sync.OpenedOneTimeGiftIds.Has(giftMasterId)) return;
			ReceiveGift(Masters.GetGift(giftMasterId));
			Sync.OpenedOneTimeGiftIds = Sync.OpenedOneTimeGiftIds.With(giftMasterId);
			Save();
		}

		/// <summary>
		/// The daily gift, when it was not opened yet on the day of now.
		/// </summary>
		public bool TryGetDailyGift(DateTimeOffset now, out GiftMaster gift)
		{
			gift = Masters.GiftsSettingMaster?.DailyGiftMasterId == null ? null : Masters.GiftsSettingMaster.DailyGiftMaster;
			var last = Sync.OpenedDailyGiftDateTime;
			return gift != null && (last == default(DateTimeOffset) || last.ToOffset(now.Offset).Date != now.Date);
		}

		/// <summary>
		/// Receives the daily gift of the day of dateTime; refused (false) when it was opened that day.
		/// </summary>
		public bool OpenDailyGift(DateTimeOffset dateTime)
		{
			GiftMaster gift;
			if (!TryGetDailyGift(dateTime, out gift)) return false;
			ReceiveGift(gift);
			Sync.OpenedDailyGiftDateTime = dateTime;
			Save();
			return true;
		}

		#endregion

		#region bread

		/// <summary>
		/// The fairy has bread again after each adventure, until it is taken.
		/// </summary>
		public bool CanAcquireBread => !Sync.IsAcquiredBread;

		/// <summary>
		/// The bread the fairy brings (the item whose skill is Bread).
		/// </summary>
		public ItemMaster BreadItemMaster => Masters.Items.Where(x => x.SkillId == SkillType.Bread).OrderBy(x => x.Id).FirstOrDefault();

		/// <summary>
		/// Takes the fairy's bread into the character's bag; refused when there is none or the bag
		/// is full.
		/// </summary>
		public bool AcquireBread(int characterMasterId)
		{
			if (!CanAcquireBread || BreadItemMaster == null) return false;
			if (!_game.ItemModel.AddToBaggage(_game.ItemModel.CreateItem(BreadItemMaster.Id), characterMasterId)) return false;
			Sync.IsAcquiredBread = true;
			Save();
			return true;
		}

		#endregion

		#region trophy and review

		/// <summary>
		/// A dungeon that gives the trophy has been cleared, and the trophy was not taken yet.
		/// </summary>
		public bool CanAcquireTrophy()
		{
			return Sync.IsAcquiredTrophy != true
				&& Masters.Dungeon.Items.Any(x => x.CanAcquireTrophy == true && _game.DungeonModel.GetAchievedCount(x.Id) > 0);
		}

		public void SetAcquireTrophy()
		{
			Sync.IsAcquiredTrophy = true;
			Save();
		}

		/// <summary>
		/// After a dungeon that asks for a review, until the player has reviewed.
		/// </summary>
		public bool IsShowReviewRequest(DungeonMaster dungeonMaster)
		{
			return dungeonMaster?.IsReviewRequest == true && Sync.IsReviewed != true;
		}

		public void SetReviewed()
		{
			Sync.IsReviewed = true;
			Save();
		}

		#endregion

		#region dramas

		public int? NextGiftFromFairyDramaId() => _game.ReadDramaModel.NextUnreadDramaId(DramaCategory.GiftFromFairy);
		public int? NextHintDramaId() => _game.ReadDramaModel.NextUnreadDramaId(DramaCategory.HintLabel);
		public int? NextRancherDramaId() => _game.ReadDramaModel.NextUnreadDramaId(DramaCategory.RancherTalk);

		#endregion

		void Save()
		{
			_game.SaveSyncResult();
			_changed.OnNext(null);
		}
	}
}
