using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace InGame
{
    /// <summary>
    /// The map of the current floor: its cells, rooms and stairs, how the stairs are shown, and
    /// which cells the player has seen (the minimap).
    /// </summary>
    public class MapModel : INotifyPropertyChanged
    {
        public enum StairsVisibleState
        {
            IsShowing,
            IsHidden,
            IsCrystalHidden,
        }

        readonly HashSet<Loc> _knownLocs = new HashSet<Loc>();
        StairsVisibleState _stairsVisible = StairsVisibleState.IsShowing;

        /// <summary>
        /// minimapInterruptionData lists the seen cells (Loc.ToInterruptionData) of a saved floor;
        /// null for a new floor.
        /// </summary>
        public MapModel(MapData mapData, bool isSpotlight, int mapChipId, bool isBottomFloor, int[] minimapInterruptionData)
        {
            MapData = mapData;
            IsSpotlight = isSpotlight;
            MapChipId = mapChipId;
            IsBottomFloor = isBottomFloor;
            if (minimapInterruptionData != null) _knownLocs.UnionWith(minimapInterruptionData.Select(Loc.From));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MapData MapData { get; private set; }
        public int Rows { get { return MapData.Rows; } }
        public int Cols { get { return MapData.Cols; } }
        public Room[] Rooms { get { return MapData.Rooms; } }
        public Loc StairsLoc { get { return MapData.StairsLoc; } }
        public bool IsSpotlight { get; private set; }
        public int MapChipId { get; private set; }
        public bool IsBottomFloor { get; private set; }

        public StairsVisibleState StairsVisible
        {
            get { return _stairsVisible; }
            set
            {
                if (_stairsVisible == value) return;
                _stairsVisible = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(nameof(StairsVisible)));
            }
        }

        public bool IsWallCell(Loc loc) { return IsWallCell(loc.Row, loc.Col); }
        public bool IsWallCell(int row, int col) { return MapData[row, col] == MapChar.Wall; }
        public bool IsWaterCell(Loc loc) { return IsWaterCell(loc.Row, loc.Col); }
        public bool IsWaterCell(int row, int col) { return MapData[row, col] == MapChar.Water; }
        public bool IsPassageCell(Loc loc) { return MapData[loc.Row, loc.Col] == MapChar.Passage; }

        /// <summary>
        /// The room holding loc; null in a passage or a wall.
        /// </summary>
        public Room FindRoom(Loc loc)
        {
            return Rooms.FirstOrDefault(e => e.IsInside(loc));
        }

        public bool IsSameRoom(Loc a, Loc b)
        {
            var room = FindRoom(a);
            return room != null && room.IsInside(b);
        }

        /// <summary>
        /// A room cell right beside a passage (up, down, left or right).
        /// </summary>
        public bool IsInnerEntrance(Loc loc)
        {
            return FindRoom(loc) != null && loc.Neighbors().Any(e => loc.IsNeighborCross(e) && IsPassageCell(e));
        }

        public bool IsKnown(Loc loc) { return _knownLocs.Contains(loc); }

        /// <summary>
        /// What the player sees from loc joins the minimap: a whole room with its walls and
        /// entrances, or the cells around a passage cell.
        /// </summary>
        public void Reveal(Loc loc)
        {
            var room = FindRoom(loc);
            _knownLocs.UnionWith(room != null ? room.Range(true) : loc.Neighbors().Concat(new[] { loc }));
        }

        /// <summary>
        /// The whole floor joins the minimap.
        /// </summary>
        public void RevealAll()
        {
            for (var row = 0; row < Rows; row++)
                for (var col = 0; col < Cols; col++)
                    _knownLocs.Add(new Loc(row, col));
        }

        public void Forget()
        {
            _knownLocs.Clear();
        }

        public int[] ToMinimapInterruptionData()
        {
            return _knownLocs.Select(e => e.ToInterruptionData()).OrderBy(e => e).ToArray();
        }
    }
}
