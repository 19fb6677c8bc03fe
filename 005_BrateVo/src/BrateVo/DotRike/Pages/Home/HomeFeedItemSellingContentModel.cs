/*
 * Holds one item's display name for a selling-list row. The name is taken once from
 * GetDisplayNameWithColor at construction.
 */
using WelneLio;

namespace BrateVo.DotRike.Pages.Home
{
    public class HomeFeedItemSellingContentModel : GeneratedCommon.Data.BindableBase
    {
        public HomeFeedItemSellingContentModel(Item item)
        {
            Name = item.GetDisplayNameWithColor();
        }

        public string Name { get; private set; }
    }
}
