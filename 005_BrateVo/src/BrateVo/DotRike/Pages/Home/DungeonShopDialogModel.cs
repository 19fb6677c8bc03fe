/*
 * Builds the dungeon shop view model. It creates one DungeonShopContentModel per dungeon shop
 * master entry, in master order, and each one shares the same product model.
 */
using System.Linq;
using WelneLio;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonShopDialogModel : GeneratedCommon.Data.BindableBase
    {
        public DungeonShopContentModel[] ContentModels;

        /// <summary>
        /// Read through on every access, so it returns _productModel.Medal.Item as it is at the
        /// time of the read.
        /// </summary>
        public int Medal => _productModel.Medal.Item;

        private BrateVo.DotRike.Game.Children.ProductModel _productModel;
        private MasterRepository _masters;

        public DungeonShopDialogModel(MasterRepository masters, BrateVo.DotRike.Game.Children.ProductModel productModel)
        {
            _masters = masters;
            _productModel = productModel;

            ContentModels = _masters.DungeonShopSettingMaster.DungeonShopMasters.Select(x =>
            {
                return new DungeonShopContentModel(productModel, x);
            }).ToArray();
        }
    }
}
