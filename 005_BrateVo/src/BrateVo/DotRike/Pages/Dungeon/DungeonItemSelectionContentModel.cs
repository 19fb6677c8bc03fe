/*
 * Immutable data for one bag item entry: the item, whether the player has it equipped, and whether
 * it should be flashed as selected. The two-argument constructor leaves IsSelected false, and the
 * name is resolved once at construction.
 */
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonItemSelectionContentModel : DungeonItemSelectionContentModelBase
    {
        public DungeonItemSelectionContentModel(DungeonItem item, bool isEquipped) : this(item, isEquipped, false)
        {
            
        }

        public DungeonItemSelectionContentModel(DungeonItem item, bool isEquipped, bool isSelected)
        {
            Item = item;
            IsEquipped = isEquipped;
            ItemName = item.GetDungeonItemName();
            IsSelected = isSelected;
        }

        public DungeonItem Item { get; }

        public bool IsEquipped { get; }
        
        public bool IsSelected { get; }

        public string ItemName { get; private set; }
    }
}
