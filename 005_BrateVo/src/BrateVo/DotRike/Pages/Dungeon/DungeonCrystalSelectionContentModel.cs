/*
 * Immutable data for one crystal entry: it keeps the crystal item and resolves its display name
 * once, when constructed.
 */
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonCrystalSelectionContentModel : DungeonItemSelectionContentModelBase
    {
        public DungeonCrystalSelectionContentModel(DungeonItem item)
        {
            Item = item;
            ItemName = item.GetDungeonItemName();
        }

        public DungeonItem Item { get; }

        public string ItemName { get; private set; }
    }
}
