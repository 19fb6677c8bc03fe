/*
 * Holds the value returned when the item selection dialog closes: a ResultType plus, for a
 * selection, the chosen item, the active tab and the list's scroll position. The properties have
 * private setters, so outside code fills them only through the factory methods. Close and ShowFoot
 * results leave the item null, the position 0 and the tab flag false.
 */
using InGame;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public struct DungeonItemSelectionDialogResult
    {
        public enum ResultType
        {
            /// <summary>
            /// ダイアログを閉じました。
            /// </summary>
            Close,
            /// <summary>
            /// アイテムを選択しました。
            /// </summary>
            SelectItem,
            /// <summary>
            /// 足下のアイテムを表示します。
            /// </summary>
            ShowFoot,
        }

        public static DungeonItemSelectionDialogResult CreateClose()
        {
            return new DungeonItemSelectionDialogResult
            {
                Type = ResultType.Close
            };
        }

        /// <summary>
        /// Reads the scroll position from the rect at call time, capturing where the list stood
        /// when the entry was picked.
        /// </summary>
        public static DungeonItemSelectionDialogResult CreateSelectItem(DungeonItem item, bool selectedCrystalTab, ScrollRect scrollRect)
        {
            return new DungeonItemSelectionDialogResult
            {
                Type = ResultType.SelectItem,
                SelectedItem = item,
                SelectedCrystalTab = selectedCrystalTab,
                ScrollPosition = scrollRect.verticalNormalizedPosition
            };
        }

        public static DungeonItemSelectionDialogResult CreateShowFoot()
        {
            return new DungeonItemSelectionDialogResult
            {
                Type = ResultType.ShowFoot
            };
        }

        public ResultType Type;

        /// <summary>
        /// 選択されたアイテムです
        /// </summary>
        public DungeonItem SelectedItem { get; private set; }
        /// <summary>
        /// スクロールの位置の情報をCurrentPageManagerのStackに受け渡します
        /// </summary>
        public float ScrollPosition { get; private set; }
        /// <summary>
        /// クリスタのタブを触った時の情報をCurrentPageManagerのStackに受け渡します
        /// </summary>
        public bool SelectedCrystalTab { get; private set; }
    }
}
