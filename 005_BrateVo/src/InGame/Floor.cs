using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The questions movement, attacks and the enemies' decisions ask about the current floor's
    /// map.
    /// </summary>
    public class Floor
    {
        public Floor(MapModel map)
        {
            Map = map;
        }

        public MapModel Map { get; private set; }
        public int Rows { get { return Map.Rows; } }
        public int Cols { get { return Map.Cols; } }
        public Room[] Rooms { get { return Map.Rooms; } }
        public Loc StairsLoc { get { return Map.StairsLoc; } }

        public bool IsWallCell(Loc loc) { return Map.IsWallCell(loc); }
        public bool IsPassageCell(Loc loc) { return Map.IsPassageCell(loc); }

        /// <summary>
        /// Inside a room, water included.
        /// </summary>
        public bool IsRoomCell(Loc loc) { return FindRoom(loc) != null; }
        public bool InRoom(Loc loc) { return IsRoomCell(loc); }

        public Room FindRoom(Loc loc) { return Map.FindRoom(loc); }

        /// <summary>
        /// The room holding loc, or the room whose outer entrance loc is.
        /// </summary>
        public Room FindRoomIncludingOuterEntrance(Loc loc)
        {
            return FindRoom(loc) ?? Rooms.FirstOrDefault(e => e.IsOuterEntrance(loc));
        }

        public bool IsSameRoom(Loc a, Loc b) { return Map.IsSameRoom(a, b); }

        public bool IsSameRoomIncludeingOuterEntrance(Loc a, Loc b)
        {
            var room = FindRoomIncludingOuterEntrance(a);
            return room != null && (room.IsInside(b) || room.IsOuterEntrance(b));
        }

        /// <summary>
        /// b (a quad's anchor when isQuad) is in a's room, its entrances counted, within range
        /// steps of a; a range of 0 or less means anywhere in the room.
        /// </summary>
        public bool IsSameRoomInRange(Loc a, Loc b, bool isQuad, int range)
        {
            var locs = isQuad ? b.Quad() : new[] { b };
            return locs.Any(e => IsSameRoomIncludeingOuterEntrance(a, e) && (range <= 0 || a.ChebyshevDistance(e) <= range));
        }

        /// <summary>
        /// The open cells up, down, left and right of loc: more than two make a junction.
        /// </summary>
        public int GetNumberOfPassages(Loc loc)
        {
            return new[] { Dir.N, Dir.E, Dir.S, Dir.W }.Count(d => !IsWallCell(loc.Forward(d)));
        }

        /// <summary>
        /// A step from loc toward dir: not into a wall, not into water unless canMoveWater, and
        /// not diagonally past a wall corner.
        /// </summary>
        public bool CanAdvance(Loc loc, Dir dir, bool canMoveWater)
        {
            var to = loc.Forward(dir);
            if (IsWallCell(to) || (!canMoveWater && Map.IsWaterCell(to))) return false;
            return CanDirectAttack(loc, dir);
        }

        /// <summary>
        /// Every cell of a quad anchored at loc can step toward dir.
        /// </summary>
        public bool CanAdvanceQuad(Loc loc, Dir dir, bool canMoveWater)
        {
            return loc.Quad().All(e => CanAdvance(e, dir, canMoveWater));
        }

        /// <summary>
        /// A blow from loc toward dir is not stopped by a wall corner: a diagonal needs both cells
        /// beside it open.
        /// </summary>
        public bool CanDirectAttack(Loc loc, Dir dir)
        {
            if (!dir.IsDiagonal()) return true;
            return !IsWallCell(loc.Forward(dir.Clockwise())) && !IsWallCell(loc.Forward(dir.Anticlockwise()));
        }

        /// <summary>
        /// Every cell of every room that a character can stand on, in a new array.
        /// </summary>
        public Loc[] CollectRoomCellLocs()
        {
            return Rooms.SelectMany(e => e.RoomCellLocs).ToArray();
        }
    }
}
