/*
 * Shows a confirmation dialog for buying one shop entry, priced either in gold or as a charged
 * store product, and closes with true when the purchase should go ahead. The view model supplies
 * the name, the thumbnail or character preview, the description, the ability text, and the
 * player's gold and medal counts. OnStart pushes these into the widgets once at start, again on
 * each data-context change, and again for each property change it names. SetBindingThis picks the
 * gold or charge layout from the shop master's discriminator and wires the gamepad A button to the
 * matching purchase button, while B closes with false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ShopPurchaseDialogModel))]
    public class ShopPurchaseDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer, IDialogUser
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Text _descriptionText;
        [SerializeField]
        protected RenderCharacterView _characterRenderView;
        [SerializeField]
        private Image _thumbnailImage;
        [SerializeField]
        private GameObject _abilityGroup;
        [SerializeField]
        private Text _abilityLabelText;
        [SerializeField]
        private Text _abilityValueText;
        [SerializeField]
        private Text _itemDescriptionText;
        [SerializeField]
        private GameObject _goldGroup;
        [SerializeField]
        private Text _goldLabelText;
        [SerializeField]
        private Text _goldValueText;
        [SerializeField]
        private GameObject _medalGroup;
        [SerializeField]
        private Text _medalLabelText;
        [SerializeField]
        private Text _medalValueText;
        [SerializeField]
        private CommonButton _closeButton;
        [SerializeField]
        private CommonButton _purchaseWithGoldButton;
        [SerializeField]
        private CommonButton _purchaseWithChargeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(ShopPurchaseDialogModel); }
        }

        public ShopPurchaseDialogModel ViewModel
        {
            // This is a cast of DataContext and stays null until a context is set, so every binder
            // checks it first.
            get { return (ShopPurchaseDialogModel)DataContext; }
        }

        /// <summary>
        /// The method subscribes before applying the current model, so a context set before start
        /// and one set later both reach the widgets. The property switch refreshes only the parts
        /// it names. Changes to Master, ComparisonText, Gold and Medal are ignored, so the price
        /// and balance texts update only through a full data-context change.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A cleared context leaves the previous texts and images in place.
                if (ViewModel == null)
                {
                    return;
                }
                this.SetBindingThis(ViewModel);
                this.SetName(ViewModel?.Name);
                this.SetThumbnail(ViewModel?.Thumbnail);
                this.SetDescription(ViewModel?.Description);
                this.SetAbilityValueText(ViewModel?.AbilityValueText);
                this.SetRenderCharacter(ViewModel?.RenderCharacter);
            });
		    this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                case "Master":
                    break;
                case "Name":
                    this.SetName(ViewModel?.Name);
                    break;
                case "Thumbnail":
                    this.SetThumbnail(ViewModel?.Thumbnail);
                    break;
                case "Description":
                    this.SetDescription(ViewModel?.Description);
                    break;
                case "ComparisonText":
                    break;
                case "AbilityValueText":
                    this.SetAbilityValueText(ViewModel?.AbilityValueText);
                    break;
                case "Gold":
                    break;
                case "Medal":
                    break;
                case "RenderCharacter":
                    this.SetRenderCharacter(ViewModel?.RenderCharacter);
                    break;
                default:
                    break;
                }
            });
            if (ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
                this.SetName(ViewModel?.Name);
                this.SetThumbnail(ViewModel?.Thumbnail);
                this.SetDescription(ViewModel?.Description);
                this.SetAbilityValueText(ViewModel?.AbilityValueText);
                this.SetRenderCharacter(ViewModel?.RenderCharacter);
            }
        }

        /// <summary>
        /// OnStart binds the model first. The static labels set afterwards are ones SetBindingThis
        /// never writes, so binding cannot overwrite them.
        /// </summary>
        protected override void StartInternal()
	    {
            base.StartInternal();
			this.OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            this._closeButton.Label = TermDefinition.Common.Close;
            this._closeButton.Sound = SoundEffects.SystemCancel;
            this._abilityLabelText.text = TermDefinition.Common.Ability;
            this._goldLabelText.text = TermDefinition.ShopPurchaseDialog.Gold;
            this._medalLabelText.text = TermDefinition.ShopPurchaseDialog.PossessionMedal;
            this._purchaseWithGoldButton.Label = TermDefinition.ShopPurchaseDialog.Purchase;
            this._purchaseWithChargeButton.Label = TermDefinition.ShopPurchaseDialog.PurchaseWithCharge;

            // ゲームパッドコントローラ
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // The B button is tied to the close button, closes with a false result, and is
            // disposed with the dialog's Disposables.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, this.Disposables, () =>
            {
                this.Close(false);
            });
        }

        /// <summary>
        /// There are two layouts. In the gold layout, the price goes into the confirmation text,
        /// the player's gold is coloured against it, and A triggers the gold button and closes with
        /// true. In the charge layout, the medal group is shown and the buttons are swapped, and
        /// the store's localized price is fetched for the product. A then opens a nested purchase
        /// dialog, or a message dialog when CanEquip is false.
        /// </summary>
        private void SetBindingThis(ShopPurchaseDialogModel value)
        {
            var gamePadController = this.GetDataBagValue<GamePadController>();
            if (value.Master.Discriminator == ShopMasterType.Gold)
            {
                // The cast relies on the discriminator saying Gold; any other value is handled as
                // a charge entry below.
                var shopMaster = (ShopMasterGold)value.Master;
                this._descriptionText.text = string.Format(TermDefinition.ShopPurchaseDialog.ConfirmPurchaseWithGoldFormat, this.GetPriceColor(shopMaster.SellingPrice.ToSeparateString()), value.Name);
                this._goldGroup.SetActive(true);
                this._medalGroup.SetActive(false);
                this._goldValueText.text = this.GetLackedColor(value.Gold, shopMaster.SellingPrice);
                gamePadController.ClickButtonDown(GamePadController.ButtonType.A, _purchaseWithGoldButton, this.Disposables, () =>
                {
                    this.Close(true);
                });
            }
            else
            {
                this._goldGroup.SetActive(false);
                this._medalGroup.SetActive(true);
                this._purchaseWithGoldButton.gameObject.SetActive(false);
                this._purchaseWithChargeButton.gameObject.SetActive(true);
                // This cast assumes every non-gold master is a ShopMasterCharge.
                var shopMaster = (ShopMasterCharge)value.Master;
                var priceString = this.GetDataBagValue<IAPManager>().GetLocalizedPriceString(shopMaster.ProductMasterId);
                gamePadController.ClickButtonDown(GamePadController.ButtonType.A, _purchaseWithChargeButton, this.Disposables, () =>
                {
                    if (value.CanEquip())
                    {
                        var purchaseModel = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(shopMaster.ProductMaster
                            , TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat
                            , TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat);
                        // The nested purchase dialog is not awaited. This dialog closes with true
                        // only when that dialog reports success; otherwise it stays open.
                        this.GetDialogGroup().ShowAsync<bool>(purchaseModel).OnSuccess(r =>
                        {
                            // 購入成功したのでダイアログを閉じます
                            if (r)
                            {
                                this.Close(true);
                            }
                        }).FireAndForget();
                    }
                    else
                    {
                        this.GetDialogGroup()
                            .ShowAsync(TermDefinition.ShopPurchaseDialog.UnlockedCharacter)
                            .FireAndForget();
                    }
                });
                // With a medal price, the text names both the medal amount and the localized store
                // price, and the player's medals are coloured against the medal price. Without
                // one, only the store price is shown and the medal value text is left unset.
                if (shopMaster.ProductMaster.Price != null && shopMaster.ProductMaster.Price.Discriminator == PriceType.Medal)
                {
                    var medalPrice = (PriceMedal)shopMaster.ProductMaster.Price;
                    this._descriptionText.text = string.Format(TermDefinition.ShopPurchaseDialog.ConfirmPurchaseWithMedalFormat,
                            this.GetPriceColor(medalPrice.Value.ToSeparateString()), this.GetPriceColor(priceString), value.Name);
                    this._medalValueText.text = this.GetLackedColor(value.Medal, medalPrice.Value);
                }
                else
                {
                    this._descriptionText.text = string.Format(TermDefinition.ShopPurchaseDialog.ConfirmPurchaseFormat,
                         this.GetPriceColor(priceString), value.Name);
                }
            }
        }

        /// <summary>
        /// Returns the player's current amount, not the difference, coloured by whether it covers
        /// the price. Example: current 300 and price 500 give -200, so 300 is shown in
        /// NegativeColor. Current 500 and price 500 give 0, so DefaultColor is used.
        /// </summary>
        private string GetLackedColor(int current, int price)
        {
            var result = current - price;
            var textColor = result >= 0 ? ColorConstants.DefaultColor : ColorConstants.NegativeColor;
            return current.ToSeparateString().ToRichText(textColor);
        }

        /// <summary>
        /// Wraps an already formatted price string in the system message colour for use inside the
        /// confirmation text.
        /// </summary>
        private string GetPriceColor(string price)
        {
            return price.ToRichText(ColorConstants.SystemMessageColor);
        }

        private void SetName(string value)
        {
            this._titleText.text = value;
        }

        /// <summary>
        /// A null thumbnail returns early and keeps whatever image was there. The model leaves
        /// Thumbnail null for skin, costume and scene items.
        /// </summary>
        private void SetThumbnail(ItemThumbnailContentModel value)
        {
            if (value == null)
            {
                return;
            }
            _thumbnailImage.SetItemIcon(value.ItemType, value.ImageId);
        }

        /// <summary>
        /// The ability group is hidden when the text is null or empty, which the model produces
        /// when no ability yields text.
        /// </summary>
        private void SetAbilityValueText(string value)
        {
            this._abilityGroup.SetActive(!string.IsNullOrEmpty(value));
            this._abilityValueText.text = value;
        }

        private void SetDescription(string value)
        {
            this._itemDescriptionText.text = value;
        }

        private void SetRenderCharacter(RenderCharacterViewModel value)
        {
            // Null is passed through unchanged for items that have no character preview.
            this._characterRenderView.DataContext = value;
        }

    }
}
