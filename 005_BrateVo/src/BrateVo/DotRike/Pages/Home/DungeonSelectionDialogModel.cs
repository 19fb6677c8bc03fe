/*
 * Builds the list-entry models for the dungeon selection dialog from the player's dungeon model
 * and exposes them as a bindable array. The array lives in a NotifyRecord struct field and is set
 * through SetProperty with a cached event-args instance for ContentModels.
 */
using System.Collections.Generic;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;
using System.Linq;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonSelectionDialogModel : GeneratedCommon.Data.BindableBase
    {
        public DungeonSelectionDialogModel(DungeonModel dungeonModel)
        {
            ContentModels = CreateContentModels(dungeonModel).ToArray();
        }

        private NotifyRecord _value;

        public DungeonSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        private IEnumerable<DungeonSelectionContentModel> CreateContentModels(DungeonModel dungeonModel)
        {
            // Keeps only unlocked dungeons, sorts them ascending by Order, and builds non-ranking
            // entries; for example, Orders 3, 1 (locked) and 2 give entries for 2 then 3. The
            // constructor's ToArray runs this query once.
            return dungeonModel.DungeonItems.Where(x => x.IsUnlocked).OrderBy(x => x.Order).Select(x => new DungeonSelectionContentModel(dungeonModel, x, false));
        }

        static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

        struct NotifyRecord
        {
            public DungeonSelectionContentModel[] ContentModels;
        }
    }
}
