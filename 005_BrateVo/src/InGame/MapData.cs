namespace InGame
{
    /// <summary>
    /// A built floor map: one MapChar per cell, indexed [row, col], its rooms and the stairs cell.
    /// </summary>
    public class MapData
    {
        readonly char[,] _map;

        public MapData(char[,] map, Room[] rooms, Loc stairsLoc)
        {
            _map = map;
            Rooms = rooms;
            StairsLoc = stairsLoc;
        }

        public int Rows { get { return _map.GetLength(0); } }
        public int Cols { get { return _map.GetLength(1); } }
        public Room[] Rooms { get; private set; }
        public Loc StairsLoc { get; private set; }

        /// <summary>
        /// Outside the map every cell is wall.
        /// </summary>
        public char this[int row, int col]
        {
            get { return row < 0 || col < 0 || row >= Rows || col >= Cols ? MapChar.Wall : _map[row, col]; }
        }
    }
}
