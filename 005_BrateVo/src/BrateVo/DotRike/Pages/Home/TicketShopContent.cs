/*
 * Renders one ticket product in a shop list as a button, showing the product name, optional sales
 * copy, the store's localized price and a fixed ticket icon. Binding runs once at start and again
 * whenever the data context changes. Property change notifications are received, but no branch
 * changes anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(TicketShopContentModel))]
    public class TicketShopContent : CommonButton, IDataContextType
    {
        [SerializeField]
        private Image _thumbnaiImage;
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _salesText;
        [SerializeField]
        private Text _priceText;

        Type IDataContextType.DataContextType
        {
            get { return typeof(TicketShopContentModel); }
        }

        public TicketShopContentModel ViewModel
        {
            get { return (TicketShopContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                this.SetBindingThis(ViewModel);
            });
		    this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                case "Master":
                    break;
                default:
                    break;
                }
            });
            if (ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
			this.OnStart();
        }

        /// <summary>
        /// The sales text is activated and filled only when the master has sales copy; otherwise it
        /// keeps the state given by the prefab or an earlier binding. The price comes from the IAP
        /// manager by product id rather than from the master, so it is the store's localized
        /// string.
        /// </summary>
        private void SetBindingThis(TicketShopContentModel value)
        {
            this._nameText.text = value.Master.ProductMaster.Name;
            if (!string.IsNullOrEmpty(value.Master.SalesCopy))
            {
                this._salesText.gameObject.SetActive(true);
                this._salesText.text = value.Master.SalesCopy;
            }
            var iap = this.GetDataBagValue<IAPManager>();
            this._priceText.text = iap.GetLocalizedPriceString(value.Master.ProductMaster.Id);
            // 固定でチケット画像
            _thumbnaiImage.SetItemIcon(ItemCategoryType.Ticket, 0);
        }
    }
}
