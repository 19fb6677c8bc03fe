/*
 * Shows the expedition ticket shop: a list of ticket products from TicketShopDialogModel, the
 * player's current ticket count, and a close button that the gamepad B button also triggers.
 * OnStart wires data-context and property-change handling so the count text tracks the model.
 * SetBindingThis connects both list clicks and gamepad scroll selection to BuyAsync, whose tasks
 * run fire-and-forget. A purchase opens the shared purchase dialog unless the ticket count is
 * above the purchase limit.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Dialog;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(TicketShopDialogModel))]
	public class TicketShopDialog : DialogBase, IDataContextType, IAudioConsumer, IDialogUser, IComposite
	{
		#region Fields

		[SerializeField]
		Text _titleText;
		[SerializeField]
		Text _contentListText;
		[SerializeField]
		Text _ticketCountLabelText;
		[SerializeField]
		Text _ticketCountValueText;
		[SerializeField]
		ScrollRect _scrollRect;
		[SerializeField]
		ListView _contentListView;
		[SerializeField]
		CommonButton _closeButton;

		#endregion

		#region Properties

		Type IDataContextType.DataContextType
		{
			get { return typeof(TicketShopDialogModel); }
		}

		public new TicketShopDialogModel ViewModel
		{
			get { return (TicketShopDialogModel)this.DataContext; }
		}

		#endregion

		#region Methods

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				// Each new non-null model rebinds the list and rewrites the ticket count.
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
				SetExpeditionTicket((ViewModel == null) ? default(int) : ViewModel.ExpeditionTicket);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
						case "ExpeditionTicket":
							SetExpeditionTicket((ViewModel == null) ? default(int) : ViewModel.ExpeditionTicket);
							break;
				}
			});

			if (ViewModel != null) {
				SetBindingThis(ViewModel);
				SetExpeditionTicket((ViewModel == null) ? default(int) : ViewModel.ExpeditionTicket);
			}
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			OnStart();
			this.Play(SoundEffects.SystemOpenDialog);

			_titleText.text = TermDefinition.TicketShopDialog.Title;

			_ticketCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.TicketCounts;

			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			var gamepad = this.GetDataBagValue<GamePadController>();
			// B closes the dialog just as the close button does; the registration is added to
			// Disposables.
			gamepad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => 
			{
				Close();
			});
		}

		private void SetBindingThis(TicketShopDialogModel value)
		{
			// The empty-list message shows when ContentModels is null or has no entries; otherwise
			// the text is cleared.
			_contentListText.text = value.ContentModels.EmptyIfNull().Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
			_contentListView.DataContext = value.ContentModels;

			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<TicketShopContentModel>(x => BuyAsync(value, x.Master).FireAndForget()));
			// Gamepad selection finds the item by its index in the list view's ItemsSource, so the
			// index must match the list order, and it then buys just as a click does.
			DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
			{
				var model = (TicketShopContentModel)_contentListView.ItemsSource[index];
				BuyAsync(value, model.Master).FireAndForget();
			}));
		}

		private void SetExpeditionTicket(int value)
		{
			_ticketCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, value);
		}

		private System.Threading.Tasks.Task BuyAsync(TicketShopDialogModel model, ExpeditionTicketMaster master)
		{
			// The check is strictly greater: with a limit of 10, holding 10 tickets still opens
			// the purchase dialog, while holding 11 shows the limit message instead.
			if (model.ExpeditionTicket > model.ExpeditionTicketPurchaseUpperLimit)
			{
				return this.GetDialogGroup().ShowAsync(TermDefinition.TicketShopDialog.TicketPurchaseUpperLimit, null, null, TextAlignment.Left);
			}
			var pur = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(master.ProductMaster, TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat, TermDefinition.PurchaseDialog.CompletedPurchaseAddesMessageFormat);
			return this.GetDialogGroup().ShowAsync(pur);
		}
		#endregion
	}
}
