using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;
using TaskNavigation;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// One row in a gallery reward list: the item's thumbnail and its display name for the reward's
    /// value.
    /// </summary>
    public class GalleryRewardContentModel : GeneratedCommon.Data.BindableBase
    {
        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string DisplayName { get; private set; }

        public GalleryRewardContentModel(RewardItem reward)
        {
            var itemMaster = reward.ItemMaster;
            // Reward thumbnails never show the curse or equipped marks, since they only preview
            // what the reward gives.
            Thumbnail = new ItemThumbnailContentModel(
                itemMaster.Type,
                itemMaster.ImageId,
                false,
                false);
            // The display name depends on the reward value, so the same item master can read
            // differently per reward.
            DisplayName = itemMaster.GetDisplayName(reward.Value);
        }
    }
}
