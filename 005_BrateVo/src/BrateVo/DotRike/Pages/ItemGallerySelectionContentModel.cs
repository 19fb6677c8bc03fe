using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One item cell of the gallery; an item is unlocked once it has been found.
    /// </summary>
    public class ItemGallerySelectionContentModel : BindableBase
    {
        public ItemGallerySelectionContentModel(int index, ItemMaster master, GalleryAchievementItem itemAchievement)
        {
            Index = index;
            Master = master;
            ItemAchievement = itemAchievement;
        }

        public int Index { get; private set; }

        public ItemMaster Master { get; private set; }

        /// <summary>
        /// Null while the item has not been found.
        /// </summary>
        public GalleryAchievementItem ItemAchievement { get; private set; }

        public bool IsUnlocked => ItemAchievement != null;
    }
}
