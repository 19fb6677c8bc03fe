/*
 * Pairs a dungeon shop master entry with its product model; Medal reads the medal count from
 * ProductModel on each access instead of storing a copy.
 */
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonShopContentModel : BindableBase
    {
        public DungeonShopMaster Item { get; private set; }

        public int Medal { get { return ProductModel.Medal.Item; } }

        public ProductModel ProductModel { get; private set; }

        public DungeonShopContentModel(ProductModel productModel, DungeonShopMaster master)
        {
            Item = master;
            ProductModel = productModel;
        }
    }
}
