/*
 * Builds the selection rows from the gallery settings master. It uses RanchRewards when
 * isRanchReward is true and GalleryRewards otherwise. A row is marked achieved when its
 * GiftMasterId is in the gallery model's OpenedGalleryGiftIds: for example, a reward with id 12
 * counts as achieved only if 12 is in that collection.
 */
using System.Linq;
using WelneLio;
using TaskNavigation;

namespace BrateVo.DotRike.Pages.Home
{
    public class GalleryRewardSelectionDialogModel : GeneratedCommon.Data.BindableBase
    {
        public GalleryRewardSelectionContentModel[] RewardContentModels { get; private set; }

        private BrateVo.DotRike.Game.Children.GalleryModel _galleryModel;

        public GalleryRewardSelectionDialogModel(MasterRepository masters, BrateVo.DotRike.Game.Children.GalleryModel galleryModel, bool isRanchReward)
        {
            _galleryModel = galleryModel;
            var consts = masters.GallerySettingMaster;
            var rewards = isRanchReward ? consts.RanchRewards : consts.GalleryRewards;

            RewardContentModels = rewards.Select(x =>
            {
                return new GalleryRewardSelectionContentModel(x, IsAcquiredReward(x.GiftMasterId));
            }).ToArray();
        }

        private bool IsAcquiredReward(int giftMasterId)
        {
            return _galleryModel.OpenedGalleryGiftIds.Contains(giftMasterId);
        }
    }
}
