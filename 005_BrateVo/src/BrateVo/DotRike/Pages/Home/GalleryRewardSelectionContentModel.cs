/*
 * A plain data holder for one selection row. It copies a GalleryReward's Count and GiftMaster and
 * keeps the achieved flag that the caller computes.
 */
using WelneLio;

namespace BrateVo.DotRike.Pages.Home
{
    public class GalleryRewardSelectionContentModel
    {
        public bool IsAchieved { get; private set; }
        public int RequiredCount { get; private set; }
        public GiftMaster GiftMaster { get; private set; }

        public GalleryRewardSelectionContentModel(GalleryReward reward, bool isAchieved)
        {
            IsAchieved = isAchieved;
            RequiredCount = reward.Count;
            GiftMaster = reward.GiftMaster;
        }
    }
}
