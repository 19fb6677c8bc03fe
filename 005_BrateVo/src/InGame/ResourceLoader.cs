/*
 * Loads item icon sprites from asset bundles, falling back to a plain white sprite when no icon is
 * found. One overload picks a named sprite from the shared item sheet by category. The other
 * builds a per-category file path from the category and an image id.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using BrateVo.DotRike;

namespace InGame
{
    public static class ResourceLoader
    {
        /// <summary>
        /// Asserts that the fallback sprite loaded, since both icon loaders return it in place of a
        /// missing icon.
        /// </summary>
        public static Sprite LoadDummySprite()
        {
            var sprite = AssetBundleAssetLoader.Load<Sprite>("Images/white");
            Assert.IsNotNull(sprite);
            return sprite;
        }

        /// <summary>
        /// The sprite name uses the numeric enum value without padding, so value 3 looks for
        /// "itemset_00_3" among every sprite in the sheet. The whole sheet is loaded on each call.
        /// </summary>
        public static Sprite LoadItemIconSprite(ItemCategoryType type)
        {
            var spriteName = string.Format("itemset_00_{0}", (int)type);
            var sprites = AssetBundleAssetLoader.LoadAll<Sprite>("Images/Floor/itemset_00");
            var sprite = Array.Find(sprites, (e) => e.name == spriteName);
            if (sprite == null)
            {
                return LoadDummySprite();
            }
            return sprite;
        }

        /// <summary>
        /// Each listed category maps to its own file prefix, with the id padded to two digits:
        /// Sword and 5 give "Images/Item/sword_05". Categories without a case leave path empty and
        /// return the dummy sprite.
        /// </summary>
        public static Sprite LoadItemIconSprite(ItemCategoryType itemType, int imageId)
        {
            string path = string.Empty;
            switch (itemType)
            {
                case ItemCategoryType.Arrow:
                    path = string.Format("Images/Item/arrow_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Baked:
                    path = string.Format("Images/Item/bread_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Gold:
                    path = string.Format("Images/Item/gold_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Grass:
                    path = string.Format("Images/Item/potion_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Ring:
                    path = string.Format("Images/Item/ring_{0:D2}", imageId);
                    break;

                case ItemCategoryType.Rod:
                    path = string.Format("Images/Item/rod_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Scroll:
                    path = string.Format("Images/Item/scroll_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Shield:
                    path = string.Format("Images/Item/shield_{0:D2}", imageId);
                    break;
                case ItemCategoryType.Sword:
                    path = string.Format("Images/Item/sword_{0:D2}", imageId);
                    break;

                case ItemCategoryType.Crystal:
                    path = string.Format("Images/Item/crystal_{0:D2}", imageId);
                    break;

                case ItemCategoryType.Ticket:
                    path = string.Format("Images/Item/ticket_{0:D2}", imageId);
                    break;

                case ItemCategoryType.HeadGear:    // 頭装備
                    path = string.Format("Images/Item/headgear_{0:D2}", imageId);
                    break;

            }

            if (string.IsNullOrEmpty(path))
            {
                return LoadDummySprite();
            }
            return AssetBundleAssetLoader.Load<Sprite>(path);
        }
    }
}
