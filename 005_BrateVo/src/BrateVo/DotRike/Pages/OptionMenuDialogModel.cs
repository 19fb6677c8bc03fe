/*
 * Acts as the adapter the options dialog binds to. It reads and toggles flags on OptionModel,
 * forwards ad-banner unlocking, menu items and change events to HomeModel, and reads the ad-banner
 * product from the master repository. Flags are read live on each get and raise no change
 * notifications, so the dialog relabels its entries itself after toggling.
 */
using System;
using System.Collections.Generic;
using BrateVo.DotRike.Game.Children;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Pages
{
    public class OptionMenuDialogModel : DisposeOnDetachingBindableBase
    {
        // ダイアログを開くきっかけになった機構
        private OptionModel _optionModel;
        private DungeonModel _dungeonModel;
        private HomeModel _homeModel;

        private MasterRepository _masters;

        public OptionMenuDialogModel(OptionModel optionModel, DungeonModel dungeonModel, HomeModel homeModel, MasterRepository masters)
        {
            _optionModel = optionModel;
            _dungeonModel = dungeonModel;
            _homeModel = homeModel;
            _masters = masters;
        }

        public bool IsSignin
        {
            get { return _optionModel.IsSignin; }
        }

        public bool UsePushNotifications
        {
            get { return _optionModel.UsePushNotifications; }
        }
        
        public ProductMaster HideAdBannerProductMaster
        {
            get { return _masters.HomeSettingMaster.HideAdBannerProductMaster; }
        }

        /// <summary>
        /// HomeModel.HideAdBanner must implement INotifyItemChanged&lt;bool&gt;, otherwise this
        /// cast throws InvalidCastException.
        /// </summary>
        public IObservable<IInventoryItemChangedArg<bool>> HideAdBannerChanged
        {
            get { return ((INotifyItemChanged<bool>)_homeModel.HideAdBanner).Changed; }
        }

        public void ToggleIsSignin()
        {
            _optionModel.IsSignin = !_optionModel.IsSignin;
        }

        public void ToggleUsePushNotifications()
        {
            _optionModel.UsePushNotifications = !_optionModel.UsePushNotifications;
        }

        /// <summary>
        /// Delegates to HomeModel.UnlockHideAdBanner; the dialog calls it after a confirmed
        /// purchase.
        /// </summary>
        public void HideAdBanner()
        {
            _homeModel.UnlockHideAdBanner();
        }

        public IEnumerable<OptionMenu> GetOptionMenuItems()
        {
            return _homeModel.GetOptionMenuItems();
        }

        public void SaveClientConfig()
        {
            // The dialog calls this on pause or quit and when it closes.
            _optionModel.SaveClientConfig();
        }
    }
}
