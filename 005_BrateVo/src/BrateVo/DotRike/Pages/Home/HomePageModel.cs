using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// View model of the home page: what its header and badges show (kept up to date while a view
	/// shows it), and the home's jobs (expedition, bread, gifts) on the group's game models.
	/// </summary>
	public class HomePageModel : DisposeOnDetachingBindableBase
	{
		#region Fields

		readonly HomeGroupModel _groupModel;

		NotifyRecord _value;

		#endregion

		#region ctor

		public HomePageModel(HomeGroupModel groupModel)
		{
			_groupModel = groupModel;
			Update();
		}

		#endregion

		#region Properties

		public int Gold
		{
			get { return _value.Gold; }
			private set { SetProperty(ref _value.Gold, value); }
		}

		public int ExpeditionTicket
		{
			get { return _value.ExpeditionTicket; }
			private set { SetProperty(ref _value.ExpeditionTicket, value); }
		}

		/// <summary>
		/// The time left of the expedition under way (negative once it is over); null when none is.
		/// </summary>
		public TimeSpan? RemainingTime
		{
			get { return _value.RemainingTime; }
			private set { SetProperty(ref _value.RemainingTime, value); }
		}

		public bool IsNewSellingItem
		{
			get { return _value.IsNewSellingItem; }
			private set { SetProperty(ref _value.IsNewSellingItem, value); }
		}

		public bool IsNewDungeonItem
		{
			get { return _value.IsNewDungeonItem; }
			private set { SetProperty(ref _value.IsNewDungeonItem, value); }
		}

		/// <summary>
		/// The fairy has bread to give.
		/// </summary>
		public bool CanAcquisitionBread
		{
			get { return _value.CanAcquisitionBread; }
			private set { SetProperty(ref _value.CanAcquisitionBread, value); }
		}

		public bool IsBoosting
		{
			get { return _value.IsBoosting; }
			private set { SetProperty(ref _value.IsBoosting, value); }
		}

		public DungeonModel DungeonModel => _groupModel.DungeonModel;

		public ItemModel ItemModel => _groupModel.ItemModel;

		public HomeModel HomeModel => _groupModel.HomeModel;

		public OptionModel OptionModel => _groupModel.OptionModel;

		public GalleryModel GalleryModel => _groupModel.GalleryModel;

		public ReadDramaModel ReadDramaModel => _groupModel.ReadDramaModel;

		public CurrentExpedition CurrentExpedition => _groupModel.ExpeditionModel.CurrentExpedition.Item;

		public CharacterMaster LatestSelectedCharacterMaster => _groupModel.LatestSelectedCharacterMaster;

		/// <summary>
		/// The headgear the selected character wears; null when none.
		/// </summary>
		public int? LatestEquippedHeadgearId => ItemModel.GetEquippedHeadgear(LatestSelectedCharacterMaster.Id)?.Id;

		/// <summary>
		/// The result of the adventure that led back home; null when there is none.
		/// </summary>
		public AdventureResult LatestAdventureResult => _groupModel.LatestAdventureResult;

		public IEnumerable<GiftMaster> OneTimeGifts => HomeModel.OneTimeGifts;

		/// <summary>
		/// The selected character's bag has no room for the fairy's bread.
		/// </summary>
		public bool IsBaggageFull => ItemModel.IsBaggageFull(LatestSelectedCharacterMaster.Id);

		public ItemMaster BreadItem => HomeModel.BreadItemMaster;

		#endregion

		#region Methods

		public void SetLatestSelectedCharacter(int characterId)
		{
			_groupModel.SetLatestSelectedCharacter(characterId);
			OnPropertyChanged(nameof(LatestSelectedCharacterMaster));
		}

		/// <summary>
		/// The daily gift not yet opened today, and the date to open it at.
		/// </summary>
		public bool TryGetDailyGift(out GiftMaster gift, out DateTimeOffset date)
		{
			date = DateTimeOffset.Now;
			return HomeModel.TryGetDailyGift(date, out gift);
		}

		/// <summary>
		/// Takes the fairy's bread into the selected character's bag.
		/// </summary>
		public void AddBread()
		{
			HomeModel.AcquireBread(LatestSelectedCharacterMaster.Id);
			Update();
		}

		public bool StorehouseIsFull()
		{
			return ItemModel.IsStorehouseFull;
		}

		/// <summary>
		/// Sends the selected character; null when the tickets are short (or it cannot start).
		/// </summary>
		public CurrentExpedition StartExpedition(int expeditionMasterId)
		{
			return _groupModel.ExpeditionModel.Start(expeditionMasterId, LatestSelectedCharacterMaster.Id, DateTimeOffset.Now);
		}

		/// <summary>
		/// The date an instant completion is logged at; false when none is left today.
		/// </summary>
		public bool TryGetExpeditionCompleteInstantlyDate(out DateTimeOffset date)
		{
			return _groupModel.ExpeditionModel.TryGetCompleteInstantlyDate(DateTimeOffset.Now, out date);
		}

		/// <summary>
		/// Ends the expedition, on time or (with a date) at once.
		/// </summary>
		public ExpeditionResult FinishExpedition(DateTimeOffset? instantlyDate)
		{
			return _groupModel.ExpeditionModel.Finish(DateTimeOffset.Now, instantlyDate);
		}

		/// <summary>
		/// Whether the clock can be trusted for the expedition: false when it is set back before
		/// the start of the one under way. (Null would say the time could not be checked.)
		/// </summary>
		public bool? ConfirmTime()
		{
			var expedition = CurrentExpedition;
			return expedition == null || DateTimeOffset.Now >= expedition.StartDateTime;
		}

		/// <summary>
		/// While a view shows the page, the header follows the models, and the expedition's time
		/// is counted down each second.
		/// </summary>
		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();
			Disposables.Add(ItemModel.Gold.ItemUpdated().Subscribe(_ => Update()));
			Disposables.Add(_groupModel.ExpeditionModel.ExpeditionTicket.ItemUpdated().Subscribe(_ => Update()));
			Disposables.Add(_groupModel.ExpeditionModel.CurrentExpedition.ItemUpdated().Subscribe(_ => Update()));
			Disposables.Add(HomeModel.IsBoosting.ItemUpdated().Subscribe(_ => Update()));
			Disposables.Add(_groupModel.ShopModel.SellingItemChanged.Subscribe(_ => Update()));
			AddIntervalUpdate(() => RemainingTime = CurrentExpedition?.RemainingTime, TimeSpan.FromSeconds(1));
		}

		void Update()
		{
			Gold = ItemModel.Gold.Item;
			ExpeditionTicket = _groupModel.ExpeditionModel.ExpeditionTicket.Item;
			RemainingTime = CurrentExpedition?.RemainingTime;
			IsNewSellingItem = _groupModel.ShopModel.SellingItems.Any(x => x.IsNew);
			IsNewDungeonItem = DungeonModel.DungeonItems.Any(x => x.IsNew);
			CanAcquisitionBread = HomeModel.CanAcquireBread;
			IsBoosting = HomeModel.IsBoosting.Item ?? false;
		}

		#endregion

		#region Records

		struct NotifyRecord
		{
			public int Gold;
			public int ExpeditionTicket;
			public TimeSpan? RemainingTime;
			public bool IsNewSellingItem;
			public bool IsNewDungeonItem;
			public bool CanAcquisitionBread;
			public bool IsBoosting;
		}

		#endregion
	}
}
