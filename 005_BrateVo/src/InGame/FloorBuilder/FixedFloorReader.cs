using System;
using System.Linq;
using BrateVo.DotRike;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// Reads a hand-made floor from its master: the map, where the stairs and the player are,
    /// and what stands on it. A list the master leaves empty reads as null.
    /// </summary>
    public class FixedFloorReader
    {
        const char Stairs = '>';
        const char Player = '@';

        readonly FixedFloorMaster _master;

        public FixedFloorReader(FixedFloorMaster master)
        {
            _master = master;
        }

        /// <summary>
        /// The stairs and player marks become room cells; short lines are padded with wall.
        /// </summary>
        public (char[,] Map, Loc StairsLoc, Loc? PlayerLoc) ReadMapData()
        {
            var lines = _master.MapData.Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var map = new char[lines.Length, lines.Max(e => e.Length)];
            var stairsLoc = new Loc();
            Loc? playerLoc = null;
            for (var row = 0; row < map.GetLength(0); row++)
            {
                for (var col = 0; col < map.GetLength(1); col++)
                {
                    var c = col < lines[row].Length ? lines[row][col] : MapChar.Wall;
                    if (c == Stairs) stairsLoc = new Loc(row, col);
                    if (c == Player) playerLoc = new Loc(row, col);
                    map[row, col] = c == Stairs || c == Player ? MapChar.Room : c;
                }
            }
            return (map, stairsLoc, playerLoc);
        }

        public (int EnemyId, Loc Loc)[] ReadEnemyDataArray() { return Read(_master.EnemyData); }
        public (int ItemId, Loc Loc)[] ReadItemDataArray() { return Read(_master.ItemData); }
        public (int TrapId, Loc Loc)[] ReadTrapDataArray() { return Read(_master.TrapData); }
        public (int TipsId, Loc Loc)[] ReadTipsDataArray() { return Read(_master.TipsData); }

        /// <summary>
        /// "id,x,y" entries separated by ';', x counting columns and y rows.
        /// </summary>
        static (int, Loc)[] Read(string data)
        {
            if (string.IsNullOrEmpty(data)) return null;
            return (from entry in data.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                    let values = entry.Split(',').Select(e => int.Parse(e.Trim())).ToArray()
                    select (values[0], new Loc(values[2], values[1]))).ToArray();
        }
    }
}
