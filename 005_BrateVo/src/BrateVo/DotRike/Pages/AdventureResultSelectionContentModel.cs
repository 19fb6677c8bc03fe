using System;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One adventure of a ranking or of the history. Time-attack dungeons rank by clear time, the
    /// others by score.
    /// </summary>
    public class AdventureResultSelectionContentModel : BindableBase
    {
        /// <summary>
        /// rank is null in the history, which shows no rank.
        /// </summary>
        public AdventureResultSelectionContentModel(AdventureResult result, int? rank, bool isCurrent)
        {
            AdventureResult = result;
            IsCurrent = isCurrent;
            RankText = rank.HasValue ? string.Format(TermDefinition.AdventureResultSelectionDialog.RankingFormat, rank.Value) : string.Empty;
            DungeonName = result.DungeonMaster.DungeonName;
            // The first line of the result content is the outcome, the rest the cause.
            var content = result.ResultContent ?? string.Empty;
            ResultText = content.IndexOf('\n') < 0 ? content : content.Substring(0, content.IndexOf('\n'));
            var isTimeAttack = result.DungeonMaster.IsTimeAttack;
            ScoreLabel = isTimeAttack ? TermDefinition.AdventureResultSelectionContent.ScoreLabel : TermDefinition.Common.Score;
            ScoreText = GetScoreText(result, isTimeAttack);
            DateText = result.Date.Format();
        }

        public AdventureResult AdventureResult { get; private set; }

        public bool IsCurrent { get; private set; }

        public string RankText { get; private set; }

        public string DungeonName { get; private set; }

        public string ResultText { get; private set; }

        public string ScoreLabel { get; private set; }

        public string ScoreText { get; private set; }

        public string DateText { get; private set; }

        /// <summary>
        /// Example: 754 seconds of a time attack read "12:34"; a score of 1200 reads "1200".
        /// </summary>
        public static string GetScoreText(AdventureResult result, bool isTimeAttack)
        {
            return isTimeAttack
                ? TimeSpan.FromSeconds(result.ElapsedSeconds).FormatDigital()
                : result.Score.ToString();
        }
    }
}
