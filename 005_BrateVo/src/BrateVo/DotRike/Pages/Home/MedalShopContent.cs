/*
 * Shop list entry for products priced in medals. MedalShopContentModel adds the product master to
 * the shared shop entry data. MedalShopContent writes the store's localized price and, for medal
 * prices, a formatted medal count into two texts, and passes the new flag, thumbnail and name to
 * the base view. Values are applied at start, on every non-null data context change, and per
 * property when the model reports a change by name.
 */
using System;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    using UI = UnityEngine.UI;

    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(MedalShopContentModel))]
    public class MedalShopContent : ShopContentBase, IDataContextType
    {
        [UnityEngine.SerializeField] private UI.Text _medalPriceText;
        [UnityEngine.SerializeField] private UI.Text _chargePriceText;

        Type IDataContextType.DataContextType { get { return typeof(MedalShopContentModel); } }

        public new MedalShopContentModel ViewModel { get { return (MedalShopContentModel)DataContext; } }

        /// <summary>
        /// The localized price string is looked up by product Id through the IAPManager from the
        /// data bag and is always written. The medal text is written only when the price exists and
        /// is of medal type; otherwise it keeps whatever it showed before. Example: a PriceMedal
        /// with Value 1500 is passed through ToSeparateString and inserted into MedalCountFormat.
        /// </summary>
        void SetProductMaster(ProductMaster value)
        {
            var iapManager = this.GetDataBagValue<IAPManager>();
            _chargePriceText.text = iapManager.GetLocalizedPriceString(value.Id);
            if (value.Price != null && value.Price.Discriminator == PriceType.Medal)
            {
                _medalPriceText.text = string.Format(TermDefinition.ChargeShopDialog.MedalCountFormat, ((PriceMedal)value.Price).Value.ToSeparateString());
            }
        }

        void SetIsNew(bool value)
        {
            base.SetIsNew(value);
        }

        void SetThumbnail(ItemMaster value)
        {
            base.SetThumbnail(value);
        }

        void SetDisplayName(string value)
        {
            base.SetDisplayName(value);
        }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetProductMaster(ViewModel?.ProductMaster);
                // Comparing with true turns the nullable result into a plain bool, so a missing
                // model counts as not new.
                SetIsNew(ViewModel?.IsNew == true);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                // Routes each change to the one setter that reads that property. Names are
                // compared through nameof, so renaming a model property keeps these branches in
                // step.
                var propertyName = value.EventArgs.PropertyName;
                if (propertyName == nameof(ViewModel.ProductMaster))
                {
                    SetProductMaster(ViewModel?.ProductMaster);
                }
                else if (propertyName == nameof(ViewModel.Master))
                {
                }
                else if (propertyName == nameof(ViewModel.IsNew))
                {
                    SetIsNew(ViewModel?.IsNew == true);
                }
                else if (propertyName == nameof(ViewModel.Thumbnail))
                {
                    SetThumbnail(ViewModel?.Thumbnail);
                }
                else if (propertyName == nameof(ViewModel.DisplayName))
                {
                    SetDisplayName(ViewModel?.DisplayName);
                }
            });

            if (ViewModel != null)
            {
                SetProductMaster(ViewModel?.ProductMaster);
                SetIsNew(ViewModel?.IsNew == true);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }

    public class MedalShopContentModel : ShopContentModelBase
    {
        public ProductMaster ProductMaster { get; private set; }

        public MedalShopContentModel(ShopModel shopModel, ShopMasterMedal master)
            : base(shopModel, master)
        {
            ProductMaster = master.ProductMaster;
        }
    }
}
