using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Every tip as a row, in id order; a row's value is its tips master.
    /// </summary>
    public class DebugTipsTestDialogModel : BindableBase
    {
        public DebugTipsTestDialogModel(MasterRepository masters)
        {
            ContentModels = masters.Tips.OrderBy(x => x.Id)
                .Select((x, i) => new DebugContentModel(i, $"{x.Id}: {x.Memo}", x))
                .ToArray();
        }

        public DebugContentModel[] ContentModels { get; private set; }
    }
}
