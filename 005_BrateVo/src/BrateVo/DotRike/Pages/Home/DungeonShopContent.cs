/*
 * Binds one dungeon shop entry to its view: the icon, the name, the description and a purchase
 * button for each price the entry offers. When the view starts, and again whenever its data
 * context changes, SetBindingThis matches every price to the button of its type.
 * EnablePurchaseButton then gives that button a label and a click handler. A click starts a
 * coroutine for one payment route: a charge dialog, a rewarded ad or a medal purchase. The routes
 * lead to PurchaseCompleted, which plays a sound, shows a result message and then signals the
 * owner through the inherited click subject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// The view for one shop entry; its DataContext is expected to be a DungeonShopContentModel.
    /// </summary>
    [DataContextType(typeof(DungeonShopContentModel))]
    public class DungeonShopContent : CommonView, IAudioConsumer, IComposite, IDialogUser
    {
        /// <summary>
        /// These are serialized scene references. The three purchase buttons are switched on only
        /// by EnablePurchaseButton, and nothing in this class switches them off again.
        /// </summary>
        [SerializeField]
        private Image _thumbnaiImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        private CommonButton _purchaseWithMedalsButton;
        [SerializeField]
        private CommonButton _purchaseFreeButton;
        [SerializeField]
        private CommonButton _purchaseWithChargeButton;

        /// <summary>
        /// Casts DataContext directly, so a context of another type throws InvalidCastException
        /// instead of giving null.
        /// </summary>
        public DungeonShopContentModel ViewModel
        {
            get { return (DungeonShopContentModel)DataContext; }
        }

        private void SetBindingThis(DungeonShopContentModel value)
        {
            // This is the entry's master record; its Item carries the item master used for the
            // icon, the display name and the description.
            var master = value.Item;
            _thumbnaiImage.SetItemIcon(master.Item.ItemMaster);
            _nameText.text = master.Item.GetDisplayName();
            _descriptionText.text = master.Item.ItemMaster.Description;
            // An entry may list several prices, and each one is matched to the button of its type.
            // For example, an entry with a Free price and a Medal price shows two buttons.
            foreach (var price in master.Prices)
            {
                CommonButton button = null;
                switch (price.Discriminator)
                {
                    case DungeonShopPriceType.Charge:
                        button = _purchaseWithChargeButton;
                        break;
                    case DungeonShopPriceType.Free:
                        button = _purchaseFreeButton;
                        break;
                    case DungeonShopPriceType.Medal:
                        button = _purchaseWithMedalsButton;
                        break;
                }
                EnablePurchaseButton(value, button, price, master.Item);
            }
        }

        private void OnStart()
        {
            // Rebinds whenever the data context is replaced; a null context skips binding.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe((value) =>
            {
                var propertyName = value.EventArgs.PropertyName;
                switch (propertyName)
                {
                    case "Item":
                        break;
                }
            });

            // Binds a context that is already present at start; the subscription above handles
            // contexts assigned afterwards.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            // The base start logic runs first, then the subscriptions and the initial binding.
            base.StartInternal();
            OnStart();
        }

        private void EnablePurchaseButton(DungeonShopContentModel model, CommonButton button, DungeonShopPrice price, RewardItem item)
        {
            // Defaults to a completed no-op, so a valid click handler exists even for a price type
            // outside the three cases.
            var onClickTask = (Func<Task>)(() => Task.CompletedTask);
            var title = "";
            switch (price.Discriminator)
            {
                case DungeonShopPriceType.Charge:
                    var priceCharge = (DungeonShopPriceCharge)price;
                    // The label is IAPManager's localized price string for the product id.
                    title = this.GetDataBagValue<IAPManager>().GetLocalizedPriceString(priceCharge.ProductMasterId);
                    onClickTask = () => TaskHelper.StartCoroutine(PurchaseWithChargeIterator(priceCharge, item));
                    break;
                case DungeonShopPriceType.Free:
                    title = TermDefinition.ConfirmWatchMovieRewardDialog.Free;
                    onClickTask = () => TaskHelper.StartCoroutine(PurchaseFreeIterator(item));
                    break;
                case DungeonShopPriceType.Medal:
                    var priceMedal = (DungeonShopPriceMedal)price;
                    // Example: a PriceMedal of 300 gives the Medal term followed by ":300".
                    title = TermDefinition.Common.Medal + string.Format(":{0}", priceMedal.PriceMedal);
                    onClickTask = () => TaskHelper.StartCoroutine(PurchaseWithMedalsIterator(model, priceMedal, item));
                    break;
            }

            button.gameObject.SetActive(true);
            button.Label = title;
            // The click subscription is stored in DataContextDisposables. Each click starts its
            // coroutine and does not wait for it to finish.
            DataContextDisposables.Add(
                button.Click.Subscribe(() => onClickTask().FireAndForget())
            );
        }

        private IEnumerator PurchaseWithChargeIterator(DungeonShopPriceCharge price, RewardItem item)
        {
            var productMaster = price.ProductMaster;

            var model = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(productMaster,
                TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat, string.Empty);
            // The dialog returns a bool, and only a true result leads on to the completion
            // message.
            var tDialog = this.GetDialogGroup().ShowAsync<bool>(model);
            yield return tDialog;
            if (tDialog.Result)
            {
                yield return PurchaseCompleted(string.Format(TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat, item.GetDisplayName()), item);
            }
        }

        private IEnumerator PurchaseFreeIterator(RewardItem item)
        {
            var ad = this.GetDataBagValue<AdManager>();
            // The coroutine waits for the rewarded-ad task, then shows the completion message
            // without inspecting the ad task's outcome.
            yield return ad.ShowMovieRewardAsync(
                string.Format(TermDefinition.DungeonShopDialog.SoldOutFormat, item.GetDisplayName()), CancellationToken.None);

            yield return PurchaseCompleted(string.Format(TermDefinition.DungeonShopDialog.GotItemFormat, item.GetDisplayName()), item);
        }

        private IEnumerator PurchaseWithMedalsIterator(DungeonShopContentModel model, DungeonShopPriceMedal price, RewardItem item)
        {
            // BuyMedalAsync receives the completion step as a callback, instead of this coroutine
            // calling it after the await.
            yield return PurchaseDialog.BuyMedalAsync(model.ProductModel, new PriceMedal(price.PriceMedal), this.GetDialogGroup(), () =>
            {
                return PurchaseCompleted(string.Format(TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat, item.GetDisplayName()), item);
            });
        }

        private Task PurchaseCompleted(string message, RewardItem reward)
        {
            // The checkout sound starts before the message dialog. _Click fires only in OnSuccess,
            // after the dialog task has completed successfully.
            this.Play(ResourceModel.SoundEffects.EffectMoneyCheckOut);
            return this.GetDialogGroup().ShowAsync(message)
                .OnSuccess(() =>
                {
                    _Click.OnNext(this);
                });
        }
    }
}
