/*
 * Display helpers for dungeon items: a colored rich-text name, and a check on whether two arrow
 * stacks can be merged.
 */
using UnityEngine;
using UniRx;

namespace BrateVo.DotRike
{
    public static class DungeonItemExtensions
    {
        public static string GetDungeonItemName(this InGame.DungeonItem item)
        {
            // An unidentified item always uses the unidentified color, whatever color its item
            // data would give.
            var color = item.IsUnidentified
                ? ColorConstants.UnidentifiedColor
                : item.ToItem().GetFontColor();

            return item.DisplayName.ToRichText(color);
        }

        public static bool CanAddArrow(this InGame.DungeonItem item, InGame.DungeonItem arrowItem)
        {
            // Stacks merge only when they share a master id and their combined value stays at or
            // below 99. For example, 60 plus 39 is allowed and 60 plus 40 is not.
            return item.MasterId == arrowItem.MasterId && item.Value + arrowItem.Value <= 99;
        }
    }
}
