using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// Turns a character map into MapData: finds its rooms, lays water in them and places the
    /// stairs. Everything random comes from the given random, so one seed gives one floor.
    /// </summary>
    public static class MapBuilder
    {
        /// <summary>
        /// waterRate is the percentage of room cells turned into water. Water never touches a
        /// passage, never takes more than half a room, and never cuts a walkable cell off from
        /// the others. With no stairsLoc the stairs go on a random room cell.
        /// </summary>
        public static MapData Build(char[,] map, Loc? stairsLoc, int waterRate, RandomBase random)
        {
            var chars = (char[,])map.Clone();
            var areas = CollectAreas(chars);
            if (waterRate > 0) LayWater(chars, areas, waterRate, stairsLoc, random);

            var rooms = areas.Select(area => CreateRoom(chars, area)).Where(e => e.RoomCellLocs.Count > 0).ToArray();
            var stairs = stairsLoc ?? rooms[random.Next(rooms.Length)].RandomRoomCellLoc(random);
            return new MapData(chars, rooms, stairs);
        }

        /// <summary>
        /// A hand-made map keeps its own water and stairs.
        /// </summary>
        public static MapData BuildFixed(char[,] map, Loc stairsLoc, RandomBase random)
        {
            return Build(map, stairsLoc, 0, random);
        }

        static char At(char[,] map, Loc loc)
        {
            return loc.Row < 0 || loc.Col < 0 || loc.Row >= map.GetLength(0) || loc.Col >= map.GetLength(1)
                ? MapChar.Wall : map[loc.Row, loc.Col];
        }

        static IEnumerable<Loc> Cells(char[,] map)
        {
            for (var row = 0; row < map.GetLength(0); row++)
                for (var col = 0; col < map.GetLength(1); col++)
                    yield return new Loc(row, col);
        }

        static readonly Dir[] CrossDirs = { Dir.N, Dir.E, Dir.S, Dir.W };

        /// <summary>
        /// The cells reached from start through up/down/left/right steps onto cells that pass.
        /// </summary>
        static HashSet<Loc> Fill(Loc start, Func<Loc, bool> passes)
        {
            var result = new HashSet<Loc> { start };
            var queue = new Queue<Loc>(result);
            while (queue.Count > 0)
            {
                var loc = queue.Dequeue();
                foreach (var next in CrossDirs.Select(d => loc.Forward(d)))
                {
                    if (passes(next) && result.Add(next)) queue.Enqueue(next);
                }
            }
            return result;
        }

        /// <summary>
        /// The connected areas of room and water cells, in reading order.
        /// </summary>
        static List<HashSet<Loc>> CollectAreas(char[,] map)
        {
            Func<Loc, bool> isArea = loc => At(map, loc) == MapChar.Room || At(map, loc) == MapChar.Water;
            var areas = new List<HashSet<Loc>>();
            foreach (var loc in Cells(map).Where(isArea))
            {
                if (!areas.Any(e => e.Contains(loc))) areas.Add(Fill(loc, isArea));
            }
            return areas;
        }

        static void LayWater(char[,] map, List<HashSet<Loc>> areas, int waterRate, Loc? stairsLoc, RandomBase random)
        {
            Func<Loc, bool> isWalkable = loc => At(map, loc) != MapChar.Wall && At(map, loc) != MapChar.Water;
            foreach (var area in areas)
            {
                var floorCells = area.Where(e => At(map, e) == MapChar.Room).OrderBy(e => e.Row).ThenBy(e => e.Col).ToArray();
                var target = Math.Min(floorCells.Length * waterRate / 100, floorCells.Length / 2);
                var candidates = floorCells.Where(e => e != stairsLoc && !e.Neighbors().Any(n => At(map, n) == MapChar.Passage)).ToArray();
                candidates.Shuffle(random);
                var laid = 0;
                foreach (var loc in candidates)
                {
                    if (laid >= target) break;
                    map[loc.Row, loc.Col] = MapChar.Water;
                    var walkable = Cells(map).Where(isWalkable).ToArray();
                    if (walkable.Length > 0 && Fill(walkable[0], isWalkable).Count == walkable.Length)
                    {
                        laid++;
                    }
                    else
                    {
                        map[loc.Row, loc.Col] = MapChar.Room;
                    }
                }
            }
        }

        static Room CreateRoom(char[,] map, HashSet<Loc> area)
        {
            Func<IEnumerable<Loc>, Loc[]> sorted = xs => xs.Distinct().OrderBy(e => e.Row).ThenBy(e => e.Col).ToArray();
            var roomCellLocs = sorted(area.Where(e => At(map, e) == MapChar.Room));
            var outerEntrances = sorted(from loc in area
                                        from d in CrossDirs
                                        let next = loc.Forward(d)
                                        where At(map, next) == MapChar.Passage
                                        select next);
            return new Room(area, roomCellLocs, outerEntrances);
        }
    }
}
