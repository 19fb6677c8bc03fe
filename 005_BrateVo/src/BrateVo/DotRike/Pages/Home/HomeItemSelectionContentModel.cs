using GeneratedCommon.Data;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// One owned item of the bag or the storehouse; also the row of the dungeon dialogs that list
    /// items brought home.
    /// </summary>
    public class HomeItemSelectionContentModel : BindableBase
    {
        public HomeItemSelectionContentModel(Item item, bool isEquipped)
        {
            Item = item;
            IsEquipped = isEquipped;
            ItemName = item.GetDisplayNameWithColor();
            Thumbnail = new ItemThumbnailContentModel(item, isEquipped);
        }

        public Item Item { get; private set; }

        public bool IsEquipped { get; private set; }

        public string ItemName { get; private set; }

        public ItemThumbnailContentModel Thumbnail { get; private set; }
    }
}
