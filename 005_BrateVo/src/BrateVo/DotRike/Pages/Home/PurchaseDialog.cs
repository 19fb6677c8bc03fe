/*
 * Presents a confirmation dialog for one product and runs its purchase by gold, by medal or by
 * in-app payment, closing with a true result when a purchase succeeds. StartInternal sets the
 * fixed texts and calls OnStart, which binds the current PurchaseDialogModel and binds again on
 * every later data-context change through SetBindingThis. SetBindingThis fills the description and
 * price texts, picks the gold or the medal group from the product's price type, and maps gamepad
 * B, X and Y to closing, in-app purchase and currency purchase. Each purchase button starts a
 * coroutine that checks funds, asks for confirmation through the dialog group, pays through the
 * model and ends in PurchaseCompleted. The static BuyMedalAsync runs the same medal flow as a task
 * for callers that have no PurchaseDialogModel.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using TaskNavigation.Navigatables.Dialogs;

using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.Game.Children;

using WelneLio;
using WelneLio.UI.Controls;

using GeneratedCommon.Tasks;

using UnityEngine.Analytics;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// ダイヤ商品に対する購入ダイアログです。
    /// </summary>
    [DataContextType(typeof(PurchaseDialogModel))]
    public class PurchaseDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private GameObject _buyGoldGroup;

        [SerializeField]
        private Text _buyGoldHeaderText;

        [SerializeField]
        private Text _buyGoldPriceText;

        [SerializeField]
        private CommonButton _buyGoldButton;

        [SerializeField]
        private GameObject _buyMedalGroup;

        [SerializeField]
        private Text _buyMedalHeaderText;

        [SerializeField]
        private Text _buyMedalPriceText;

        [SerializeField]
        private CommonButton _buyMedalButton;

        [SerializeField]
        private GameObject _buyIAPGroup;

        [SerializeField]
        private Text _buyIAPHeaderText;

        [SerializeField]
        private Text _buyIAPPriceText;

        [SerializeField]
        private CommonButton _buyIAPButton;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(PurchaseDialogModel); }
        }

        /// <summary>
        /// このビューか保持する ModelView を取得します。
        /// </summary>
        public PurchaseDialogModel ViewModel
        {
            get { return (PurchaseDialogModel)DataContext; }
        }

        private void OnStart()
        {
            // Binds again whenever a new model is assigned; a null model leaves the previous texts
            // and button mappings as they were.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(PurchaseDialogModel.ProductMaster):
                        break;
                    case "Description":
                        break;
                    default:
                        break;
                }
            });
            // Binds a model that is already present at start, so the dialog is filled even if no
            // change event follows.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            // Header and button texts come from TermDefinition and do not depend on the model, so
            // they are set once here rather than in SetBindingThis.
            _buyGoldHeaderText.text = TermDefinition.Common.BuyWithGold;
            _buyMedalHeaderText.text = TermDefinition.PurchaseDialog.BuyMedal;
            _buyIAPHeaderText.text = TermDefinition.PurchaseDialog.BuyIAP;
            _buyGoldButton.Label = TermDefinition.PurchaseDialog.BuyGoldButtonLabel;
            _buyMedalButton.Label = TermDefinition.PurchaseDialog.BuyGoldButtonLabel;
            _buyIAPButton.Label = TermDefinition.PurchaseDialog.BuyIAPButtonLabel;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        /// <summary>
        /// このViewが格納するViewModelをセットします。
        /// </summary>
        /// <param name="value"></param>
        private void SetBindingThis(PurchaseDialogModel value)
        {
            // Both services are read from the data bag on each bind, and every gamepad mapping
            // below is registered with the same DataContextDisposables collection.
            var master = value.ProductMaster;
            var iap = this.GetDataBagValue<IAPManager>();
            // ConfirmationTextFormat receives the product name as argument 0.
            _descriptionText.text = string.Format(value.ConfirmationTextFormat, master.Name);
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(
                GamePadController.ButtonType.B,
                _closeButton,
                DataContextDisposables,
                () => Close());
            // The localized price is looked up by master.Id and written even when the IAP group is
            // hidden below.
            _buyIAPPriceText.text = iap.GetLocalizedPriceString(master.Id);
            gamePad.ClickButtonDown(
                GamePadController.ButtonType.X,
                _buyIAPButton,
                DataContextDisposables,
                () =>
                {
                    // The coroutine is started and not awaited, so the button handler returns at
                    // once; the result format is passed in as an argument.
                    TaskHelper.StartCoroutine(BuyIAPIterator(master, iap, value.ResultTextFormat)).FireAndForget();
                });
            // Visibility follows CanBuyIAP, which depends on the master's ProductIds; the X
            // mapping above is registered either way.
            _buyIAPGroup.SetActive(value.CanBuyIAP);
            // With no price, neither currency group is toggled and no Y mapping is added, so both
            // groups keep whatever active state they already had.
            if (master.Price != null)
            {
                // Gold shows the gold group and hides the medal group; any other discriminator
                // takes the else branch and is read as PriceMedal.
                if (master.Price.Discriminator == PriceType.Gold)
                {
                    _buyGoldGroup.SetActive(true);
                    _buyMedalGroup.SetActive(false);
                    _buyGoldPriceText.text = ((PriceGold)master.Price).Value.ToSeparateString();
                    gamePad.ClickButtonDown(
                        GamePadController.ButtonType.Y,
                        _buyGoldButton,
                        DataContextDisposables,
                        () =>
                        {
                            TaskHelper.StartCoroutine(BuyGoldIterator(value, master)).FireAndForget();
                        });
                }
                else
                {
                    _buyMedalGroup.SetActive(true);
                    _buyGoldGroup.SetActive(false);
                    _buyMedalPriceText.text = ((PriceMedal)master.Price).Value.ToSeparateString();
                    gamePad.ClickButtonDown(
                        GamePadController.ButtonType.Y,
                        _buyMedalButton,
                        DataContextDisposables,
                        () =>
                        {
                            TaskHelper.StartCoroutine(BuyMedalIterator(value, master)).FireAndForget();
                        });
                }
            }
        }

        /// <summary>
        /// Checks the model's gold against the price before asking. With 800 gold and a price of
        /// 1000, only the not-enough message appears; with 1000 against 1000 the check passes and
        /// the preview shows 0 afterwards.
        /// </summary>
        private IEnumerator BuyGoldIterator(PurchaseDialogModel value, ProductMaster master)
        {
            var price = (PriceGold)master.Price;
            if (value.Gold < price.Value)
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
                yield break;
            }

            // The confirmation format gets the highlighted price, the current gold and the balance
            // after paying. With 1500 gold and a price of 1000, the arguments are 1000, 1500 and
            // 500, each passed through ToSeparateString.
            var priceFormat = price.Value.ToSeparateString().ToRichText(ColorConstants.SystemMessageColor);
            var afterValue = (value.Gold - price.Value).ToSeparateString();
            var message = string.Format(
                TermDefinition.PurchaseDialog.BuyGoldMessageFormat,
                priceFormat,
                value.Gold.ToSeparateString(),
                afterValue);
            // The coroutine yields on the Yes/No task and stops when the answer is false.
            var t = this.GetDialogGroup().ShowAsync(message, CommonDialogMode.YesNo);
            yield return t;
            if (!t.Result) { yield break; }

            // PurchaseWithGold can still fail after confirmation; in that case the same not-enough
            // message is shown instead of completing.
            if (value.PurchaseWithGold())
            {
                PurchaseCompleted(string.Format(value.ResultTextFormat, master.Name));
            }
            else
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.NotEnoughGoldMessage).FireAndForget();
            }
        }

        /// <summary>
        /// The medal flow for something else than a product (a dungeon shop item): check, confirm,
        /// pay, then onDone gives the thing.
        /// </summary>
        public static async System.Threading.Tasks.Task BuyMedalAsync(ProductModel productModel, PriceMedal price, DialogGroup dialogGroup, Func<System.Threading.Tasks.Task> onDone)
        {
            // Reads the medal count once, and both the check and the preview use that value;
            // PurchaseWithMedal then decides the payment on its own.
            var medal = productModel.Medal.Item;
            if (medal < price.Value)
            {
                await dialogGroup.ShowAsync(TermDefinition.PurchaseDialog.NotEnoughMedalMessage);
                return;
            }

            var message = string.Format(
                TermDefinition.PurchaseDialog.BuyMedalMessageFormat,
                price.Value.ToSeparateString().ToRichText(ColorConstants.SystemMessageColor),
                medal.ToSeparateString(),
                (medal - price.Value).ToSeparateString());
            // Returns without paying when the player answers No; onDone runs and is awaited only
            // after a successful payment.
            if (!await dialogGroup.ShowAsync(message, CommonDialogMode.YesNo)) return;

            if (productModel.PurchaseWithMedal(price))
            {
                await onDone();
            }
            else
            {
                await dialogGroup.ShowAsync(TermDefinition.PurchaseDialog.NotEnoughMedalMessage);
            }
        }

        /// <summary>
        /// Follows BuyGoldIterator step for step with medals and PriceMedal, reading Medal from the
        /// model and ending in PurchaseCompleted on success.
        /// </summary>
        private IEnumerator BuyMedalIterator(PurchaseDialogModel value, ProductMaster master)
        {
            var price = (PriceMedal)master.Price;
            if (value.Medal < price.Value)
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.PurchaseDialog.NotEnoughMedalMessage).FireAndForget();
                yield break;
            }

            var priceFormat = price.Value.ToSeparateString().ToRichText(ColorConstants.SystemMessageColor);
            var afterValue = (value.Medal - price.Value).ToSeparateString();
            var message = string.Format(
                TermDefinition.PurchaseDialog.BuyMedalMessageFormat,
                priceFormat,
                value.Medal.ToSeparateString(),
                afterValue);
            var t = this.GetDialogGroup().ShowAsync(message, CommonDialogMode.YesNo);
            yield return t;
            if (!t.Result) { yield break; }

            if (value.PurchaseWithMedal())
            {
                PurchaseCompleted(string.Format(value.ResultTextFormat, master.Name));
            }
            else
            {
                this.GetDialogGroup().ShowAsync(TermDefinition.PurchaseDialog.NotEnoughMedalMessage).FireAndForget();
            }
        }

        private IEnumerator BuyIAPIterator(ProductMaster master, IAPManager iap, string resultTextFormat)
        {
            // A consumable product first shows a warning and waits until that dialog finishes; its
            // result is not read, so the purchase starts afterwards either way.
            if (master.ProductType == ProductType.Consumable)
            {
                yield return this.GetDialogGroup().ShowAsync(
                    string.Format(TermDefinition.PurchaseDialog.WarningAboutConsumableFormat, master.Name));
            }

            // BuyProductAsync yields a string. A non-empty string is shown as a message and the
            // dialog stays open, while null or empty counts as success.
            var t = iap.BuyProductAsync(master.Id);
            yield return t;
            if (!string.IsNullOrEmpty(t.Result))
            {
                yield return this.GetDialogGroup().ShowAsync(t.Result);
            }
            else
            {
                PurchaseCompleted(string.Format(resultTextFormat, master.Name));
            }
        }

        /// <summary>
        /// Shared success path for all three payment kinds: plays the checkout sound, closes this
        /// dialog with result true, then shows the formatted result message through the dialog
        /// group without waiting for it.
        /// </summary>
        private void PurchaseCompleted(string message)
        {
            this.Play(SoundEffects.EffectMoneyCheckOut);
            Close(true);
            this.GetDialogGroup().ShowAsync(message).FireAndForget();
        }
    }
}
