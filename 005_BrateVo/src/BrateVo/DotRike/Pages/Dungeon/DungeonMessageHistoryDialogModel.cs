using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// The message log: one row per logged group of messages, in the order given.
    /// </summary>
    public class DungeonMessageHistoryDialogModel : BindableBase
    {
        public DungeonMessageHistoryDialogModel(IEnumerable<string[]> messages)
        {
            ContentModels = messages.Select(x => new DungeonMessageHistoryContentModel(x)).ToArray();
        }

        public DungeonMessageHistoryContentModel[] ContentModels { get; private set; }
    }
}
