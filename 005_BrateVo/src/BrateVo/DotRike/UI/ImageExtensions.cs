using System.Linq;
using InGame;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// Puts the game's pictures on images, loaded from the asset bundles by the paths of
    /// BundlePath and ResourceLoader.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// With setNativeSize, the image also takes the sprite's size.
        /// </summary>
        public static void SetSprite(this Image image, Sprite sprite, bool setNativeSize = false)
        {
            image.sprite = sprite;
            if (setNativeSize) image.SetNativeSize();
        }

        /// <summary>
        /// The sprite of that name among the sprites; none when there is no such sprite.
        /// </summary>
        public static void SetSprite(this Image image, Sprite[] sprites, string name)
        {
            image.SetSprite(sprites.FirstOrDefault(x => x.name == name), false);
        }

        public static void SetItemIcon(this Image image, ItemCategoryType type, int imageId)
        {
            image.SetSprite(ResourceLoader.LoadItemIconSprite(type, imageId), false);
        }

        public static void SetItemIcon(this Image image, ItemMaster master)
        {
            image.SetItemIcon(master.Type, master.ImageId);
        }

        public static void SetThumbnailImage(this Image image, int imageId)
        {
            image.SetImage(BundlePath.GetThumbnailImagePath(imageId));
        }

        public static void SetDungeonTypeImage(this Image image, DungeonType type)
        {
            image.SetImage(BundlePath.GetDungeonTypeImagePath(type));
        }

        public static void SetExpeditionImage(this Image image, int imageId)
        {
            image.SetImage(BundlePath.GetExpeditionImagePath(imageId));
        }

        public static void SetHeaderCharacterImage(this Image image, int imageId)
        {
            image.SetImage(BundlePath.GetHeaderCharacterImagePath(imageId));
        }

        public static void SetGamePadIconImage(this Image image, GamePadController.ButtonType button)
        {
            image.SetImage("Images/GamePad/" + button);
        }

        private static void SetImage(this Image image, string path)
        {
            image.SetSprite(AssetBundleAssetLoader.Load<Sprite>(path), false);
        }
    }
}
