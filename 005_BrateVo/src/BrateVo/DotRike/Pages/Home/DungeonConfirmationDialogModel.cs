using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// Confirms entering a dungeon with a character: the bag must fit the character, and a
    /// dungeon that takes no items must be entered with an empty bag.
    /// </summary>
    public class DungeonConfirmationDialogModel : BindableBase
    {
        readonly ItemModel _itemModel;
        readonly DungeonModel _dungeonModel;

        public DungeonConfirmationDialogModel(int dungeonMasterId, int characterMasterId, MasterRepository masters, ItemModel itemModel, DungeonModel dungeonModel)
        {
            _itemModel = itemModel;
            _dungeonModel = dungeonModel;
            DungeonMaster = masters.GetDungeon(dungeonMasterId);
            CharacterMaster = masters.GetCharacter(characterMasterId);
        }

        public DungeonMaster DungeonMaster { get; private set; }

        public CharacterMaster CharacterMaster { get; private set; }

        public int BaggageCount => _itemModel.BaggageItems.Items.Count();

        public int BaggageCapacity => _itemModel.GetBaggageCapacity(CharacterMaster.Id);

        /// <summary>
        /// Example: 7 items in a bag of 20 read "手持ちアイテム (7/20)".
        /// </summary>
        public string HoldingItemsText => string.Format(TermDefinition.DungeonConfirmationDialog.HoldingItemsInventoryFormat, BaggageCount, BaggageCapacity);

        public bool IsOverCapacity => BaggageCount > BaggageCapacity;

        public bool MustEmptyBaggage => !DungeonMaster.CanBringItem && BaggageCount > 0;

        /// <summary>
        /// The level a run starts at from the first floor.
        /// </summary>
        public int InitialLevel => DungeonMaster.InitialLevel ?? 1;

        public bool TryGetCheckpoint(out Checkpoint checkpoint)
        {
            return _dungeonModel.TryStartFromCheckpoint(DungeonMaster.Id, out checkpoint);
        }

        /// <summary>
        /// Moves the bag to the storehouse one item at a time and stops at the first failure,
        /// returning false.
        /// </summary>
        public bool MoveAllBaggageItems()
        {
            foreach (var id in _itemModel.BaggageItems.Items.Select(x => x.Id).ToArray())
            {
                if (!_itemModel.MoveToStorehouse(new[] { id }))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
