/*
 * Builds the floor list for one dungeon and exposes the baggage checks and moves that the
 * selection dialog runs before a start. Floors up to one past the highest completed floor are
 * unlocked, and the rest are locked.
 */
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class PuzzleFloorSelectionDialogModel : BindableBase
    {
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");

        private NotifyRecord _value;
        private ItemModel _itemModel;

        public PuzzleFloorSelectionDialogModel(int dungeonMasterId, DungeonModel dungeonModel, ItemModel itemModel)
        {
            _itemModel = itemModel;

            // First throws when no dungeon has the given id, so callers must pass an id that is
            // present in DungeonItems.
            var dungeonMaster = dungeonModel.DungeonItems.First(x => x.Id == dungeonMasterId);
            var completedFloorNumber = dungeonModel.GetCompletedFloorNumber(dungeonMasterId);

            var floorContents = new System.Collections.Generic.List<PuzzleFloorSelectionContentModel>();
            for (var floorNumber = 1; floorNumber <= dungeonMaster.FloorCount; floorNumber++)
            {
                // With completed floor 2 and FloorCount 5, floors 1 to 3 are open and floors 4 and
                // 5 are locked. With 0 completed, only floor 1 is open.
                var isLocked = floorNumber > completedFloorNumber + 1;
                floorContents.Add(new PuzzleFloorSelectionContentModel(floorNumber, isLocked));
            }

            ContentModels = floorContents.ToArray();
        }

        public PuzzleFloorSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public bool ExistsBaggageItems
        {
            get { return _itemModel.BaggageItems.Items.Any(); }
        }

        public bool MoveAllBaggageItems()
        {
            // The ids are copied into an array before any move runs, so the loop does not
            // enumerate BaggageItems while items are being moved.
            var baggageItemIds = _itemModel.BaggageItems.Items.Select(x => x.Id).ToArray();
            foreach (var id in baggageItemIds)
            {
                // Items are moved one at a time. The first failure returns false and leaves
                // earlier moves in place.
                if (!_itemModel.MoveToStorehouse(new[] { id }))
                {
                    return false;
                }
            }

            return true;
        }
        private struct NotifyRecord
        {
            public PuzzleFloorSelectionContentModel[] ContentModels;
        }
    }
}
