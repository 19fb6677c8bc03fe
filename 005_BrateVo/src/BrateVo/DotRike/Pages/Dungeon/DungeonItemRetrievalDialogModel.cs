using System.Linq;
using GeneratedCommon.Data;
using GeneratedCommon.Dependency;
using BrateVo.DotRike.Pages.Home;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// The equipped weapon and shield of a lost run, which a movie ad lets the player take home.
    /// </summary>
    public class DungeonItemRetrievalDialogModel : BindableBase
    {
        public DungeonItemRetrievalDialogModel(Item[] items, MasterRepository masters)
        {
            // The items come from suspended run data, so they are tied to the masters here.
            items.SetRepository(masters);
            Items = items;
            ContentModels = items.Select(x => new HomeItemSelectionContentModel(x, true)).ToArray();
        }

        public Item[] Items { get; private set; }

        public HomeItemSelectionContentModel[] ContentModels { get; private set; }
    }
}
