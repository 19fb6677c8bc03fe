using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// The ranking of one dungeon, with the run just ended shown on top, or, built from the
    /// dungeon model alone, the history of every kept adventure, newest first.
    /// </summary>
    public class AdventureResultSelectionDialogModel : BindableBase
    {
        /// <summary>
        /// adventureResult is the run just ended, or null when the ranking is only browsed.
        /// </summary>
        public AdventureResultSelectionDialogModel(DungeonModel dungeonModel, int dungeonMasterId, AdventureResult adventureResult, MasterRepository masters)
        {
            var master = masters.GetDungeon(dungeonMasterId);
            Title = master.IsTimeAttack
                ? TermDefinition.AdventureResultSelectionDialog.ClearTimeTitle
                : TermDefinition.AdventureResultSelectionDialog.Title;

            // The storage keeps each dungeon's results best first, with their ranks.
            ContentModels = dungeonModel.RankingStorage.GetResults(dungeonMasterId)
                .Select(x => new AdventureResultSelectionContentModel(x, x.Rank, IsSame(x, adventureResult)))
                .ToArray();

            if (adventureResult != null)
            {
                MyResultLabel = master.IsTimeAttack
                    ? TermDefinition.AdventureResultSelectionDialog.MyClearTime
                    : TermDefinition.AdventureResultSelectionDialog.MyScore;
                MyResultText = AdventureResultSelectionContentModel.GetScoreText(adventureResult, master.IsTimeAttack);
                var rank = ContentModels.FirstOrDefault(x => x.IsCurrent);
                MyRankText = rank != null ? rank.RankText : TermDefinition.AdventureResultSelectionDialog.OutsideTheRanking;
            }
        }

        public AdventureResultSelectionDialogModel(DungeonModel dungeonModel)
        {
            Title = TermDefinition.AdventureResultSelectionDialog.History;
            ContentModels = dungeonModel.RankingStorage.Ranking.Values
                .SelectMany(x => x)
                .OrderByDescending(x => x.Date)
                .Select(x => new AdventureResultSelectionContentModel(x, null, false))
                .ToArray();
        }

        public string Title { get; private set; }

        public AdventureResultSelectionContentModel[] ContentModels { get; private set; }

        /// <summary>
        /// The three texts of the run just ended; null when there is none.
        /// </summary>
        public string MyResultLabel { get; private set; }

        public string MyResultText { get; private set; }

        public string MyRankText { get; private set; }

        /// <summary>
        /// A run is known by its end time, as its replay file is.
        /// </summary>
        static bool IsSame(AdventureResult a, AdventureResult b)
        {
            return b != null && a.Date == b.Date;
        }
    }
}
