/*
 * Holds a steal outcome and its related dungeon item, both set only by the constructor and
 * read-only afterwards.
 */
namespace InGame
{
    public class PlayerStealResult
    {
        /// <summary>
        /// 結果
        /// </summary>
        public StealResultType Type { get; }

        /// <summary>
        /// アイテム
        /// </summary>
        /// <returns>Typeに応じてアイテムを返す</returns>
        public DungeonItem Item { get; }

        public PlayerStealResult(StealResultType type, DungeonItem item)
        {
            Type = type;
            Item = item;
        }
    }
}
