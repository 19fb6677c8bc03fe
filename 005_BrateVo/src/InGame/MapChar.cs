/*
 * Gives each map cell kind one character: a space for none, '#' for a wall, '.' for a room, '+'
 * for a passage and '~' for water.
 */
namespace InGame
{
    /// <summary>
    /// マップ文字データ
    /// </summary>
    public static class MapChar
    {
        public const char None = ' ';
        public const char Wall = '#';
        public const char Room = '.';
        public const char Passage = '+';
        public const char Water = '~';
    }
}
