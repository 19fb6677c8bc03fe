namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    ///     ダンジョンメニューの結果
    /// </summary>
    public class DungeonMenuDialogResult
    {
        /// <summary>
        ///     インスタンスを初期化します
        /// </summary>
        /// <param name="type">タイプ</param>
        public DungeonMenuDialogResult(DungeonMenuType type)
        {
            // Only the menu type is carried; the caller decides what to open from it.
            Type = type;
        }

        /// <summary>
        ///     メニューのタイプ
        /// </summary>
        public DungeonMenuType Type { get; private set; }
    }
}
