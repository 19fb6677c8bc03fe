/*
 * Shows the medal count, a list of ad entries and the time left until the next campaign, and can
 * close with a request to open the charge shop. Each part is refreshed from the
 * MedalDetailDialogModel on bind and again on its own property notification; gamepad Y and B drive
 * the shop and close buttons. Clicking an entry plays a rewarded movie ad. On success the old
 * medal count is kept and the model is told, so the notifications that follow show "old → new" and
 * the new list after half a second.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(MedalDetailDialogModel))]
	public class MedalDetailDialog : ResultDialogBase<HomeViewBase.ShopNavigationType>, IDataContextType, IDialogUser
	{
		#region Properties

		Type IDataContextType.DataContextType
		{
			get { return typeof(MedalDetailDialogModel); }
		}

		public MedalDetailDialogModel ViewModel
		{
			get { return (MedalDetailDialogModel)DataContext; }
		}

		#endregion
		#region Fields

		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private Text _descriptionText;
		[SerializeField]
		private ListView _contentListView;
		[SerializeField]
		private Text _remainingTimeText;
		[SerializeField]
		private Text _medalLabelText;
		[SerializeField]
		private Text _medalValueText;
		[SerializeField]
		private CommonButton _gotoShopButton;
		[SerializeField]
		private CommonButton _closeButton;

		/// <summary>
		/// Medal count saved just before a successful ad is recorded. While it holds a value, list
		/// and medal updates wait 0.5 s and the count is drawn as a transition.
		/// </summary>
		int? _prevMedalCount;

		#endregion

		#region Private methods
		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;

				SetBindingThis(ViewModel);

				SetAdViewers(ViewModel?.AdViewers);
				SetMedal(ViewModel?.Medal ?? 0);
	            SetReminderTime(ViewModel?.ReminderTime);
	        });

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
				case "AdViewers":
					SetAdViewers(ViewModel?.AdViewers);
					break;
				case "Medal":
					SetMedal(ViewModel?.Medal ?? 0);
					break;
				case "ReminderTime":
					SetReminderTime(ViewModel?.ReminderTime);
				break;
				case "IsAdViewable":
					break;
				}
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);

				SetAdViewers(ViewModel?.AdViewers);
				SetMedal(ViewModel?.Medal ?? 0);
				SetReminderTime(ViewModel?.ReminderTime);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();

			this.Play(SoundEffects.SystemOpenDialog);
			_titleText.text = TermDefinition.MedalDetailDialog.Title;
			_descriptionText.text = TermDefinition.MedalDetailDialog.Description;
			_medalLabelText.text = TermDefinition.ShopPurchaseDialog.PossessionMedal;

			_gotoShopButton.Label = TermDefinition.MedalDetailDialog.GotoShop;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			var gamePad = this.GetDataBagValue<GamePadController>();
			gamePad.ClickButtonDown(GamePadController.ButtonType.Y, _gotoShopButton, Disposables, () => Close(HomeViewBase.ShopNavigationType.ChargeShop));
			gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());

		}

		/// <summary>
		/// The subscription is tied to the current model through DataContextDisposables, and that
		/// bound model is captured for the click handler.
		/// </summary>
		void SetBindingThis(MedalDetailDialogModel value)
		{
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<MedalDetailButtonContentModel>(x =>
			{
				PlayMovieRewardAsync(x.Index, value).FireAndForget();
			}));
		}

		void SetMedal(int value)
		{
			// Example: with 1200 stored and a new value of 1300, the text becomes "1200 → 1300"
			// after 0.5 s, each number in ToSeparateString form. Without a stored count, the value
			// is written at once.
			if (_prevMedalCount.HasValue)
			{
				TaskHelper.Delay(0.5f, this)
					.OnSuccess(() => _medalValueText.text = string.Format("{0} → {1}", _prevMedalCount.Value.ToSeparateString(), value.ToSeparateString()))
					.FireAndForget();
			}
			else
			{
				_medalValueText.text = value.ToSeparateString();
			}
		}

		void SetAdViewers(MedalDetailButtonContentModel[] value)
		{
			// _prevMedalCount is cleared only inside this delayed callback, so Medal notifications
			// received before it runs are shown as a transition from the stored count.
			if (_prevMedalCount.HasValue)
			{
				TaskHelper.Delay(0.5f, this)
					.OnSuccess(() =>
					{
						_contentListView.DataContext = value;
						_prevMedalCount = null;
					})
					.FireAndForget();
			} else {
				_contentListView.DataContext = value;
			}

		}
		Task PlayMovieRewardAsync(int index, MedalDetailDialogModel vm)
		{
			// When the shop's medal total has reached its upper limit, no ad plays and a message
			// dialog is shown instead.
			if (!vm.IsAdViewable)
			{
				return this.GetDialogGroup().ShowAsync(TermDefinition.MedalDetailDialog.MedalMax);
			}

			var adManager = this.GetDataBagValue<AdManager>();
			return adManager.ShowMovieRewardAsync(TermDefinition.MedalDetailDialog.SoldOut, NavigationToken)
				.OnSuccessWithTask(r =>
				{
					// A true result stores the current count before calling WatchedAd, so the
					// notifications that call raises find _prevMedalCount set. A false result
					// leaves the dialog unchanged.
					if (r)
				   	{
						_prevMedalCount = vm.Medal;
						vm.WatchedAd(index);
						return Task.CompletedTask;
					}
					else
					{
						return Task.CompletedTask;
					}
				});
		}

		void SetReminderTime(TimeSpan? value)
		{
			// A missing or negative time shows the network-unreachable text instead of a
			// countdown. This covers the case where no campaign time exists or the first
			// one-second update has not run yet.
			if (value.HasValue && value.Value >= TimeSpan.Zero)
			{
				_remainingTimeText.text = string.Format(TermDefinition.MedalDetailDialog.RemainingTimeFormat, value.Value.Format().ToRichText(ColorConstants.SystemMessageColor));
			}
			else
			{
				_remainingTimeText.text = TermDefinition.AdManager.NetworkNotReachable;
			}

		}
		#endregion
	}
}
