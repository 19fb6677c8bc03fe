using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// One room of a floor: a connected area of room and water cells. Its outer entrances are the
    /// passage cells next to it.
    /// </summary>
    public class Room
    {
        readonly HashSet<Loc> _area;
        readonly HashSet<Loc> _outerEntrances;
        readonly int _top, _left, _bottom, _right;

        public Room(IEnumerable<Loc> area, Loc[] roomCellLocs, Loc[] outerEntrances)
        {
            _area = new HashSet<Loc>(area);
            _outerEntrances = new HashSet<Loc>(outerEntrances);
            RoomCellLocs = roomCellLocs;
            OuterEntrances = outerEntrances;
            _top = _area.Min(e => e.Row);
            _bottom = _area.Max(e => e.Row);
            _left = _area.Min(e => e.Col);
            _right = _area.Max(e => e.Col);
        }

        /// <summary>
        /// The cells a character can stand on: the room's cells but water.
        /// </summary>
        public IReadOnlyList<Loc> RoomCellLocs { get; private set; }

        public Loc[] OuterEntrances { get; private set; }

        /// <summary>
        /// Set when the floor places a monster house here.
        /// </summary>
        public bool IsEnemyHouse { get; set; }

        /// <summary>
        /// Set once the player has entered the room.
        /// </summary>
        public bool IsEntered { get; set; }

        public bool IsInside(Loc loc) { return _area.Contains(loc); }

        public bool IsOuterEntrance(Loc loc) { return _outerEntrances.Contains(loc); }

        /// <summary>
        /// A corner of the room's bounding rectangle.
        /// </summary>
        public bool IsCorner(Loc loc)
        {
            return (loc.Row == _top || loc.Row == _bottom) && (loc.Col == _left || loc.Col == _right);
        }

        public Loc RandomRoomCellLoc(RandomBase random)
        {
            return RoomCellLocs[random.Next(RoomCellLocs.Count)];
        }

        /// <summary>
        /// The cells of the room's bounding rectangle, row by row; with includeWalls also the ring
        /// of cells around it. Walls and water inside the rectangle are included.
        /// </summary>
        public IEnumerable<Loc> Range(bool includeWalls)
        {
            var d = includeWalls ? 1 : 0;
            for (var row = _top - d; row <= _bottom + d; row++)
                for (var col = _left - d; col <= _right + d; col++)
                    yield return new Loc(row, col);
        }
    }
}
