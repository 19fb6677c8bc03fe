/*
 * Holds one gallery reward's row data, copied from a GalleryReward at construction, plus an
 * achieved flag supplied by the caller.
 */
namespace BrateVo.DotRike.Pages
{
    public class PlayRecordGalleryRewardContentModel
    {
        public PlayRecordGalleryRewardContentModel(GalleryReward reward, bool isAchieved)
        {
            // Count and the gift name are copied once, so later changes to the reward are not
            // reflected; the setters are private and nothing raises change notifications.
            IsAchieved = isAchieved;
            RequiredCount = reward.Count;
            RewardName = reward.GiftMaster.Name;
        }

        /// <summary>
        /// 報酬を受け取ったかどうかの判定値を取得します。
        /// </summary>
        public bool IsAchieved { get; private set; }

        /// <summary>
        /// 報酬を受け取るのに必要な回数を表す値を取得します。
        /// </summary>
        public int RequiredCount { get; private set; }

        /// <summary>
        /// 報酬の名称を取得します。
        /// </summary>
        public string RewardName { get; private set; }
    }
}
