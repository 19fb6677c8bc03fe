/*
 * Holds the reward rows for the reward list dialog, fixed at construction. The array reference is
 * stored as given, so it is not copied.
 */
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages
{
    public class RewardListDialogModel : DisposeOnDetachingBindableBase
    {
        public RewardListDialogModel(RewardItemContentModel[] contents)
        {
            this.ContentModels = contents;
        }

        public RewardItemContentModel[] ContentModels { get; private set; }
    }
}
