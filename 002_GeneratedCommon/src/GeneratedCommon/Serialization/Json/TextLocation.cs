/*
 * Stores a row and column pair, printed as "row, column".
 */
namespace GeneratedCommon.Serialization.Json {
    public struct TextLocation {
        public int Row { get; }
        public int Column { get; }
        /// <summary>
        /// The default (0, 0) is outside the 1-based values that GetLocation produces.
        /// </summary>
        public TextLocation(int row = 0, int column = 0) {
            Row = row;
            Column = column;
        }
        public override string ToString() { return string.Format("{0}, {1}", Row, Column); }
    }
}
