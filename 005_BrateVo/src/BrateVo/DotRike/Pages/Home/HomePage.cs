/*
 * Shows the home screen by forwarding values from HomePageModel to a HomeViewBase, running a fixed
 * sequence of dialogs and help once loaded, and exposing the view's awaitable user actions to the
 * navigator. OnStart runs from StartInternal after the base start. It subscribes to data-context
 * changes and to property-change notifications, then pushes the current model right away, so the
 * view is filled whether the model arrives before or after start. LoadedIterator then steps
 * through help, gifts, trophy, gallery reward and the latest adventure result in order. Each gift
 * or reward is marked as taken only after its dialog's task has been yielded.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Pages.Dungeon;
using TaskNavigation.Navigatables.Dialogs;
using TaskNavigation.Behaviours;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(HomePageModel))]
	public class HomePage : PageViewBase<MainScene>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, IComposite
	{
		#region Fields

		[SerializeField]
		CanvasGroup _background;
		[SerializeField]
		CanvasGroup _foreground;
		[SerializeField]
		HomeViewBase _view;
		#endregion

		#region Properties

		Type IDataContextType.DataContextType
		{
			get { return typeof(HomePageModel); }
		}

		public new HomePageModel ViewModel
		{
			get { return (HomePageModel)this.DataContext; }
		}

		#endregion

		#region Methods

		private void OnStart()
		{
			// On every new data context, rebinds the view and pushes all six displayed values; a
			// null model is ignored and leaves the view as it was.
			DataContextChanged.Subscribe(dc =>
			          {
						if (ViewModel == null) return;
			              SetBindingThis(ViewModel);
						SetGold((ViewModel == null) ? default(int) : ViewModel.Gold);
						SetRemainingTime((ViewModel == null) ? default(TimeSpan?) : ViewModel.RemainingTime);
						SetIsNewSellingItem((ViewModel == null) ? default(bool) : ViewModel.IsNewSellingItem);
						SetIsNewDungeonItem((ViewModel == null) ? default(bool) : ViewModel.IsNewDungeonItem);
						SetCanAcquisitionBread((ViewModel == null) ? default(bool) : ViewModel.CanAcquisitionBread);
						SetIsBoosting((ViewModel == null) ? default(bool) : ViewModel.IsBoosting);
			          });

			SourcePropertyChangedEvent.Subscribe(value =>
			          {
				// Only the six displayed properties update the view; the other listed names are
				// accepted and ignored, and unlisted names also fall through with no effect.
				switch (value.EventArgs.PropertyName)
				{
						case "Gold":
					SetGold((ViewModel == null) ? default(int) : ViewModel.Gold);
					break;
				
						case "ExpeditionTicket":
					break;
				
						case "RemainingTime":
					SetRemainingTime((ViewModel == null) ? default(TimeSpan?) : ViewModel.RemainingTime);
					break;
				
						case "IsNewSellingItem":
					SetIsNewSellingItem((ViewModel == null) ? default(bool) : ViewModel.IsNewSellingItem);
					break;
				
						case "IsNewDungeonItem":
					SetIsNewDungeonItem((ViewModel == null) ? default(bool) : ViewModel.IsNewDungeonItem);
					break;
				
						case "CanAcquisitionBread":
					SetCanAcquisitionBread((ViewModel == null) ? default(bool) : ViewModel.CanAcquisitionBread);
					break;
				
						case "IsBoosting":
					SetIsBoosting((ViewModel == null) ? default(bool) : ViewModel.IsBoosting);
					break;
				
						case "DungeonModel":
			              	break;
						case "ItemModel":
			              	break;
						case "HomeModel":
			              	break;
						case "OptionModel":
			              	break;
						case "GalleryModel":
			              	break;
						case "ReadDramaModel":
			              	break;
						case "CurrentExpedition":
			              	break;
						case "LatestSelectedCharacterMaster":
			              	break;
						case "LatestAdventureResult":
			              	break;
						case "StorehouseCapacity":
			              	break;
						case "OneTimeGifts":
			              	break;
						case "IsBaggageFull":
			              	break;
						case "BreadItem":
			              	break;
				}
			          });

			// Applies a model already present at start, so the view is filled without waiting for
			// a data-context change.
			if (ViewModel != null) {
				SetBindingThis(ViewModel);
						SetGold((ViewModel == null) ? default(int) : ViewModel.Gold);
						SetRemainingTime((ViewModel == null) ? default(TimeSpan?) : ViewModel.RemainingTime);
						SetIsNewSellingItem((ViewModel == null) ? default(bool) : ViewModel.IsNewSellingItem);
						SetIsNewDungeonItem((ViewModel == null) ? default(bool) : ViewModel.IsNewDungeonItem);
						SetCanAcquisitionBread((ViewModel == null) ? default(bool) : ViewModel.CanAcquisitionBread);
						SetIsBoosting((ViewModel == null) ? default(bool) : ViewModel.IsBoosting);
			}
		}

		public CanvasGroup Background
		{
			get { return _background; }
		}

		public CanvasGroup Foreground
		{
			get { return _foreground; }
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			OnStart();
		}

		protected override IEnumerator LoadedIterator
		{
			get
			{
				var helpManager = this.GetDataBagValue<HelpManager>();
				yield return helpManager.PlayHelpAsync(2000);

				// Iterates an array copy, so changes to OneTimeGifts during the loop do not
				// disturb it; each gift is marked opened right after its own dialog's task is
				// yielded.
				foreach (var gift in ViewModel.OneTimeGifts.ToArray())
				{
					var dm = this.GetDataBagValue <DialogModelFactory>().CreateOneTimeGiftItem(gift);
					yield return this.GetDialogGroup().ShowAsync(dm, NavigationToken);
					ViewModel.HomeModel.OpenOneTimeGift(gift.Id);
				}

				GiftMaster dailyGift;
				DateTimeOffset dt;
				// TryGetDailyGift also supplies the date, which is handed to OpenDailyGift once
				// the gift dialog's task has been yielded.
				if (ViewModel.TryGetDailyGift(out dailyGift, out dt))
				{
					var dm = this.GetDataBagValue<DialogModelFactory>().CreateOneTimeGiftItem(dailyGift);
					yield return this.GetDialogGroup().ShowAsync(dm, NavigationToken);
					ViewModel.HomeModel.OpenDailyGift(dt);
				}

				// SetAcquireTrophy is called only after the trophy image dialog's task has been
				// yielded.
				if (ViewModel.HomeModel.CanAcquireTrophy())
				{
					var dm = this.GetDataBagValue<DialogModelFactory>().CreateImage(
						TermDefinition.ImageDialog.TitleTrophy, 1);
					yield return this.GetDialogGroup().ShowAsync(dm, NavigationToken);
					ViewModel.HomeModel.SetAcquireTrophy();
				}

				yield return _view.ShowGalleryRewardAsync(ViewModel, NavigationToken);

				var adventureResult = ViewModel.LatestAdventureResult;
				// A null result means no run is being reported, and the whole block is skipped.
				if (adventureResult != null)
				{
					if (adventureResult.ResultType == DungeonResultType.Clear)
					{
						yield return helpManager.PlayHelpAsync(2010);
					}

					// On a retreat the review request takes precedence; the help plays only when
					// no review request is due and the dungeon is normal.
					if (adventureResult.ResultType == DungeonResultType.Retreat)
					{
						if (ViewModel.HomeModel.IsShowReviewRequest(adventureResult.DungeonMaster))
						{
							string[] buttonLabels = { TermDefinition.Common.Close, TermDefinition.HomeView.ToReview };
							var	reviewDialogTask = this.GetDialogGroup().ShowAsync(TermDefinition.HomeView.ConfirmReviewRequest, CommonDialogMode.YesNo, null, buttonLabels);
							yield return reviewDialogTask;
							// Result is read after the task was yielded; only a true answer sends
							// the review request and records it through SetReviewed.
							if (reviewDialogTask.Result)
							{
								this.GetDataBagValue<ReviewManager>().Request();
								ViewModel.HomeModel.SetReviewed();
							}
						}
						else if (adventureResult.DungeonMaster.IsNormal)
						{
							yield return helpManager.PlayHelpAsync(2011);
						}
					}
				}
			}
		}

		/// <summary>
		/// Hands the whole model together with the page's NavigationToken to the view.
		/// </summary>
		private void SetBindingThis(HomePageModel value)
		{
			_view.SetBinding(value, NavigationToken);
		}

		private void SetIsNewSellingItem(bool value)
		{
			_view.SetIsNewSellingItem(value);
		}

		private void SetIsNewDungeonItem(bool value)
		{
			_view.SetIsNewDungeonItem(value);
		}

		private void SetGold(int value)
		{
			_view.SetGold(value);
		}

		private void SetRemainingTime(TimeSpan? value)
		{
			_view.SetRemainingTime(value);
		}

		private void SetCanAcquisitionBread(bool value)
		{
			_view.SetCanAcquisitionBread(value);
		}

		private void SetIsBoosting(bool value)
		{
			_view.SetIsBoosting(value);
		}

		/// <summary>
		/// These three methods hand the view's awaitable actions to HomeNavigator, which turns each
		/// completion into a transition.
		/// </summary>
		public Task<ExpeditionResult> AwaitExpeditionFinished(CancellationToken ct)
		{
			return _view.AwaitExpeditionFinished(ct);
		}

		public Task<DungeonGroupModelParameter> AwaitClickDungeonButton(CancellationToken ct)
		{
			return _view.AwaitClickDungeonButton(ct);
		}

		public Task AwaitStartUp(CancellationToken ct)
		{
			return _view.AwaitStartUp(ct);
		}

		#endregion
	}
}
