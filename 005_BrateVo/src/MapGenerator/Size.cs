/*
 * An immutable pair of column and row counts, fixed by the constructor.
 */
namespace MapGenerator
{
    public struct Size
    {
        public Size(int cols, int rows)
        {
            Cols = cols;
            Rows = rows;
        }

        public int Cols { get; }
        public int Rows { get; }
    }
}
