/*
 * Row data for the reward list, copied from an item lottery entry at construction. A null
 * IsAcquired hides the check icon in RewardItemContent.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    public class RewardItemContentModel : BindableBase
    {
        public RewardItemContentModel(ItemLotteryItem itemLotteryItem, bool? isAcquired)
        {
            this.ItemMaster = itemLotteryItem.ItemMaster;
            this.Probability = itemLotteryItem.Probability;
            this.IsAcquired = isAcquired;
        }

        public ItemMaster ItemMaster { get; private set; }
        public int Probability { get; private set; }
        public bool? IsAcquired { get; private set; }
    }
}
