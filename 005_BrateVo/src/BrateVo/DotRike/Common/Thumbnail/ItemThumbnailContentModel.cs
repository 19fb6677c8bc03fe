/*
 * Holds a snapshot of the values the item thumbnail view needs: the item category, image id and
 * three badge flags. Each of the three constructors fills these from a different source. Every
 * setter is private, so the values are fixed once construction finishes.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Common.Thumbnail
{
    public class ItemThumbnailContentModel : BindableBase
    {
        /// <summary>
        /// This overload never sets IsUnidentified, so it stays false.
        /// </summary>
        public ItemThumbnailContentModel(Item item, bool isEquipped)
        {
            ItemType = item.ItemMaster.Type;
            ImageId = item.ItemMaster.ImageId;
            IsCursed = item.IsCursed;
            IsEquipped = isEquipped;
        }

        public ItemThumbnailContentModel(InGame.DungeonItem item, bool isEquipped)
        {
            ItemType = item.Type;
            ImageId = item.ImageId;
            IsEquipped = isEquipped;
            // Hides the curse badge while the item is unidentified. For example, a cursed
            // unidentified item gives IsCursed false and IsUnidentified true, so only the
            // unidentified badge shows.
            IsCursed = item.IsCursed && !item.IsUnidentified;
            IsUnidentified = item.IsUnidentified;
        }

        /// <summary>
        /// <see cref="Item.ItemMaster.Category.Type"/>のアイコンを<see cref="Item.ItemMaster.ImageId"/>で表示するための
        /// ViewModelのコンストラクタ
        /// </summary>
        /// <param name="itemCategoryType">カテゴリ</param>
        /// <param name="imageId">ImageId</param>
        /// <param name="cursedIconVisible">呪いが掛かっていることを表す表示を行うかどうかのflag</param>
        /// <param name="isEquipped">装備中を表す表示を行うかどうかのflag</param>
        public ItemThumbnailContentModel(ItemCategoryType itemCategoryType, int imageId,bool cursedIconVisible ,bool isEquipped = false)
        {
            // The caller supplies the curse flag directly, and IsUnidentified stays false.
            ItemType = itemCategoryType;
            ImageId = imageId;
            IsCursed = cursedIconVisible;
            IsEquipped = isEquipped;
        }

        public ItemCategoryType ItemType { get; private set; }

        public int ImageId { get; private set; }

        public bool IsEquipped { get; private set; }

        public bool IsCursed { get; private set; }

        public bool IsUnidentified { get; private set; }
    }
}
