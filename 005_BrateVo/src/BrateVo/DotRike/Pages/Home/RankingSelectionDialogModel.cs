/*
 * Prepares the ranking dialog's data. Dungeons are taken in Order, kept only when the ranking
 * storage has an entry for their id, and each is wrapped as a selection content model. The
 * ReadDramaModel is passed through alongside them.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class RankingSelectionDialogModel : BindableBase
    {
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");

        private NotifyRecord _value;

        public RankingSelectionDialogModel(DungeonModel dungeonModel, ReadDramaModel readDramaModel)
        {
            ReadDramaModel = readDramaModel;
            // ToArray runs the query once here. Later changes in the ranking storage are not
            // reflected until ContentModels is set again.
            ContentModels = CreateContentModels(dungeonModel).ToArray();
        }

        public DungeonSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public ReadDramaModel ReadDramaModel { get; private set; }

        private IEnumerable<DungeonSelectionContentModel> CreateContentModels(DungeonModel dungeonModel)
        {
            return dungeonModel.DungeonItems
                .OrderBy(x => x.Order)
                .Where(x => dungeonModel.RankingStorage.Ranking.ContainsKey(x.Id))
                .Select(x => new DungeonSelectionContentModel(dungeonModel, x, true));
        }

        private struct NotifyRecord
        {
            public DungeonSelectionContentModel[] ContentModels;
        }
    }
}
