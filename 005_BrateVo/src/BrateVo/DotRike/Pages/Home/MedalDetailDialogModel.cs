/*
 * Supplies the medal dialog with the current medal count, up to five ad entries from the shop
 * model and a countdown to the next campaign. Medal follows the shop's medal item through a
 * subscription made on first attach, and a one-second interval recomputes ReminderTime. WatchedAd
 * records the ad in the shop model and rebuilds the entry list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using WelneLio.Common;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	public class MedalDetailDialogModel : DisposeOnDetachingBindableBase
	{
		#region Properties

		/// <summary>
		/// メダル取得コンテンツ
		/// </summary>
		/// <value>The ad viewers.</value>
		public MedalDetailButtonContentModel[] AdViewers
		{
			get { return _value.AdViewers; }
			set { SetProperty(ref _value.AdViewers, value, AdViewersProperty); }
		}

		/// <summary>
		/// 所持メダル
		/// </summary>
		public int Medal
		{
			get { return _value.Medal; }
			set { SetProperty(ref _value.Medal, value, MedalProperty); }
		}

		/// <summary>
		/// 広告リマインダーの残り時間
		/// </summary>
		public TimeSpan? ReminderTime
		{
			get { return _value.ReminderTime; }
			set { SetProperty(ref _value.ReminderTime, value, ReminderTimeProperty); }
		}

		public bool IsAdViewable
		{
			get
			{
				// Read live from the shop model, so it reflects medals gained after the dialog
				// opened.
				return _shopModel.Medal.Item < _shopSetting.TotalMedalUpperLimit;
			}
		}

		#endregion

		#region Fields

		NotifyRecord _value;
		static readonly PropertyChangedEventArgs AdViewersProperty = new PropertyChangedEventArgs("AdViewers");
		static readonly PropertyChangedEventArgs MedalProperty = new PropertyChangedEventArgs("Medal");
		static readonly PropertyChangedEventArgs ReminderTimeProperty = new PropertyChangedEventArgs("ReminderTime");
		ShopModel _shopModel;
		GameSettingMasterShop _shopSetting;
		DateTimeOffset? _nextCampaignTime;

		/// <summary>
		/// Models of notification reflected in UI
		/// </summary>
		struct NotifyRecord
		{
			public MedalDetailButtonContentModel[] AdViewers;
			public int Medal;
			public TimeSpan? ReminderTime;
		}

		/// <summary>
		/// 表示する数
		/// </summary>
		const int MaxDisplayCount = 5;

		#endregion

		public MedalDetailDialogModel(MasterRepository masters, ItemModel itemModel, ShopModel shopModel)
		{
			_shopSetting = masters.ShopSettingMaster;
			_shopModel = shopModel;

			AdViewers = CreateContentModel(_shopModel);
			Medal = _shopModel.Medal.Item;

			DateTimeOffset nextCampaignTime;
			// Without a next campaign time, _nextCampaignTime stays null and ReminderTime is never
			// set.
			if (_shopModel.TryGetNextCampaignTime(out nextCampaignTime))
			{
				_nextCampaignTime = nextCampaignTime;
			}
		}

		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();

			Disposables.Add(_shopModel.Medal.ItemUpdated().Subscribe(x => Medal = x));

			AddIntervalUpdate(UpdateLoop, new TimeSpan(0, 0, 1));
		}

		void UpdateLoop()
		{
			if (_nextCampaignTime.HasValue)
			{
				// Example: a campaign 90 seconds away gives a TimeSpan of 1:30. Once the time has
				// passed the value turns negative, and the dialog then shows the network text.
				ReminderTime = _nextCampaignTime.Value.UtcDateTime - DateTime.UtcNow;
			}

		}

		public void WatchedAd(int index)
		{
			_shopModel.WatchedAd(index);
			AdViewers = CreateContentModel(_shopModel);
			OnPropertyChanged("AdViewers");
		}

		private MedalDetailButtonContentModel[] CreateContentModel(ShopModel shopModel)
		{
			// Entries keep the order from GetAdViewers; each bool becomes IsWatched and its
			// position, 0 to 4, becomes Index.
			return shopModel.GetAdViewers().
			 Take(MaxDisplayCount)
			 .Select((m, i) => new MedalDetailButtonContentModel(m, i))
			 .ToArray();
		}
	}
}
