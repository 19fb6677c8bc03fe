/*
 * Both overloads build the display name from the item's master entry and its Value, so owned items
 * and reward items are named the same way.
 */
namespace BrateVo.DotRike
{
    public static partial class ItemExtensions {
        public static string GetDisplayName(this Item item)
        {
            return item.ItemMaster.GetDisplayName( item.Value );
        }

        public static string GetDisplayName(this RewardItem item)
        {
            return item.ItemMaster.GetDisplayName( item.Value );
        }
    }
}
