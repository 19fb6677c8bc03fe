/*
 * Joins the message lines with newline characters into one text, so lines "A" and "B" become "A",
 * a line break, then "B".
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonMessageHistoryContentModel : BindableBase
    {
        public DungeonMessageHistoryContentModel(string[] messages)
        {
            Message = string.Join("\n", messages);
        }

        public string Message { get; private set; }
    }
}
