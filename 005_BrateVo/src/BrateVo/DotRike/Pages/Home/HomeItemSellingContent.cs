/*
 * Fills one sale row from its model. The thumbnail, name and price are set each time a model is
 * bound. The picked mark also follows later IsSelected changes of the bound model, because it is
 * the only value here that changes after the model is built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// Row of one item for sale: thumbnail, name, unit price and the picked mark.
    /// </summary>
    [DataContextType(typeof(HomeItemSellingContentModel))]
    public class HomeItemSellingContent : CommonButton, IDataContextType
    {
        [SerializeField] private ContentControl _thumbnailControl;
        [SerializeField] private Text _itemNameText;
        [SerializeField] private Text _sellingPriceText;
        [SerializeField] private Image _selectedIconImage;

        Type IDataContextType.DataContextType => typeof(HomeItemSellingContentModel);

        /// <summary>
        /// Null while no data context is set, which each handler below checks before binding.
        /// </summary>
        public new HomeItemSellingContentModel ViewModel => (HomeItemSellingContentModel)DataContext;

        private void OnStart()
        {
            // Rebinds on each new data context; a null context is skipped, so the row keeps what
            // it last showed.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                if (x.EventArgs.PropertyName == nameof(ViewModel.IsSelected))
                    _selectedIconImage.gameObject.SetActive(ViewModel != null && ViewModel.IsSelected);
            });
            // Binds a context that was set before Start ran, when the change handler above was not
            // yet subscribed.
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetBindingThis(HomeItemSellingContentModel value)
        {
            _thumbnailControl.DataContext = value.Thumbnail;
            _itemNameText.text = value.ItemName;
            // An unsellable item (price 0 or less) shows "-" in place of its price: a price of 0
            // shows "-", and 120 shows "120".
            _sellingPriceText.text = value.CanSell ? value.SellingPrice.ToString() : "-";
            _selectedIconImage.gameObject.SetActive(value.IsSelected);
        }
    }
}
