/*
 * Base for shop dialogs. It holds the shared title, list, scroll and close UI, and returns a
 * ShopNavigationType when it closes. SetContentListView links list clicks and gamepad scroll
 * selection to BuyIterator, a coroutine that confirms the purchase, checks gold and bag space,
 * buys, and reports the outcome in dialogs. Both handlers are stored in DataContextDisposables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopDialogBase を表します。
	/// </summary>
	public class ShopDialogBase : ResultDialogBase<HomeViewBase.ShopNavigationType>, IAudioConsumer, IDialogUser, IComposite
	{
		[SerializeField]
		protected UnityEngine.UI.Text _titleText;
		[SerializeField]
		protected UnityEngine.UI.Text _contentListText;
		[SerializeField]
		protected UnityEngine.UI.ScrollRect _scrollRect;
		[SerializeField]
		protected ListView _contentListView;
		[SerializeField]
		protected CommonButton _closeButton;

		protected void SetContentListView(ShopDialogModelBase value)
		{
			// Clicking a list item starts a purchase for that item's master; the coroutine is not
			// awaited.
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<ShopContentModelBase>(x =>
			{
				var context = this.BuyIterator(value, x.Master);
				WelneLio.TaskHelper.StartCoroutine(context).FireAndForget();
			}));
			// Gamepad selection gives a list index, which is turned into a model through
			// ItemsSource so it starts the same purchase as a click.
			DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
			{
				var model = ((ShopContentModelBase)_contentListView.ItemsSource[index]);
				var context = this.BuyIterator(value, model.Master);
				WelneLio.TaskHelper.StartCoroutine(context).FireAndForget();
			}));
		}

		private IEnumerator BuyIterator(ShopDialogModelBase model, ShopMaster master)
		{
			// The confirmation dialog is built from the master id and the character id of the
			// dialog model.
			var dm = this.GetDataBagValue<DialogModelFactory>().CreateShopPurchase(master.Id, model.CharacterMasterId);
			var t = this.GetDialogGroup().ShowAsync<bool>(dm);
			yield return t;
			// A declined confirmation ends here without a purchase.
			if (!t.Result) yield break;

			// Only gold-priced masters go on to buy; for any other kind, nothing more happens
			// after confirmation.
			if (master.Discriminator == ShopMasterType.Gold)
			{
				var m = (ShopMasterGold)master;
				// For example, 300 gold against a price of 500 shows the not-enough-gold message
				// and stops before the bag check.
				if (model.Gold < m.SellingPrice)
				{
					this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
					yield break;
				}

				// The bag is full when its item count has reached capacity.
				if (!model.CanBuy)
				{
					var description = TermDefinition.ShopDialog.BaggageIsFull;
					var buttonLabels = new[]
					{
						TermDefinition.Common.Close,
						TermDefinition.ShopDialog.SortItems,
					};
					var dialogTask = this.GetDialogGroup().ShowAsync(description, CommonDialogMode.YesNo, buttonLabels: buttonLabels);
					yield return dialogTask;
					// A true result, paired with the SortItems label, closes the shop toward the
					// bag.
					if (dialogTask.Result) this.Close(HomeViewBase.ShopNavigationType.MyBag);
					yield break;
				}

				// A false result from BuyItem shows the same not-enough-gold message as the
				// earlier check.
				if (model.BuyItem(m))
				{
					var message = string.Empty;
					if (master.Discriminator == ShopMasterType.Item || ((ShopMasterGold)master).SellingType == SellingType.JustOnce)
						message = string.Format(TermDefinition.ShopDialog.BuyMessageForJustOnceItemFormat, master.DisplayName);
					else
						message = string.Format(TermDefinition.ShopDialog.BuyMessageFormat, master.DisplayName);

					// Play a sound when you buy something.
					this.Play(SoundEffects.EffectMoneyCheckOut);
					
					// Waits for the result message to close before the coroutine ends.
					yield return this.GetDialogGroup().ShowAsync(message);
				}
				else
				{
					yield return this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage);
				}
			}
		}
	}
}
