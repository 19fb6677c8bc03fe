/*
 * Tests floors built by MapBuilder: seeded random floors must be repeatable and connected, water
 * must stay inside rooms, fixed floors come from master layouts, the minimap must survive saving,
 * and moves may not cut wall corners. RandomFloor builds a 40 by 24 floor from a seed, Render
 * turns a floor into text for exact comparison, and Reach flood-fills the cells a non-swimming
 * walker can reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using Game.Tests.Masters;
using InGame;
using InGame.FloorBuilder;
using MapGenerator;
using WelneLio.Randoms;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.World
{
    public class FloorTests
    {
        /// <summary>
        /// A random floor as FloorBuilder makes one: the layout from System.Random, water and stairs
        /// from a Xorshift stream of the same seed.
        /// </summary>
        static Floor RandomFloor(int seed, int waterRate)
        {
            // One generator drives both the room count and the layout, so a seed fixes both.
            var random = new Random(seed);
            // Random.Next has an exclusive upper bound, so 3 to 6 rooms are asked for.
            var p = new RandomMapParams { Scale = new Size(40, 24), NumberOfRooms = random.Next(3, 7), DiggingRate = 20 };
            var map = new RandomMapGenerator().GenerateRandomMap(p, random);
            return new Floor(new MapModel(MapBuilder.Build(map, null, waterRate, new XorshiftRandom((uint)seed)), false, 1, false, null));
        }

        static string Render(Floor floor)
        {
            // One string per row, joined with newlines, so two renders match only when every cell
            // matches.
            return string.Join("\n", Enumerable.Range(0, floor.Rows).Select(r => new string(Enumerable.Range(0, floor.Cols).Select(c => floor.Map.MapData[r, c]).ToArray())));
        }

        /// <summary>
        /// Every cell a walker that cannot cross water reaches from loc.
        /// </summary>
        static HashSet<Loc> Reach(Floor floor, Loc loc)
        {
            // This is a breadth-first search from loc. HashSet.Add returns false for cells already
            // reached, so each cell is queued once and the loop ends on any map.
            var reached = new HashSet<Loc> { loc };
            var queue = new Queue<Loc>(reached);
            while (queue.Count > 0)
            {
                var from = queue.Dequeue();
                // All eight directions are tried, but CanAdvance with false decides which are
                // passable, which keeps water and corner rules.
                foreach (var dir in Dir.N.Forwards8().Where(d => floor.CanAdvance(from, d, false)))
                {
                    if (reached.Add(from.Forward(dir))) queue.Enqueue(from.Forward(dir));
                }
            }
            return reached;
        }

        [Fact]
        public void OneSeedAlwaysBuildsTheSameFloor()
        {
            Assert.Equal(Render(RandomFloor(7, 30)), Render(RandomFloor(7, 30)));
            Assert.Equal(RandomFloor(7, 30).StairsLoc, RandomFloor(7, 30).StairsLoc);
            // A different seed must change the layout, so the seed really drives generation.
            Assert.NotEqual(Render(RandomFloor(7, 30)), Render(RandomFloor(8, 30)));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(40)]
        public void EveryRoomIsJoinedToTheStairs(int waterRate)
        {
            // Thirty seeds at both water rates. At rate 40 this checks that water never cuts a
            // room off from the stairs.
            for (var seed = 1; seed <= 30; seed++)
            {
                var floor = RandomFloor(seed, waterRate);
                var reached = Reach(floor, floor.StairsLoc);
                Assert.Contains(floor.StairsLoc, floor.CollectRoomCellLocs());
                // This matches the lower bound of the room count asked of the generator.
                Assert.True(floor.Rooms.Length >= 3);
                // Every room cell must be reachable from the stairs, so the floor is fully joined.
                Assert.All(floor.Rooms, room => Assert.Subset(reached, new HashSet<Loc>(room.RoomCellLocs)));
                Assert.All(floor.Rooms, room => Assert.NotEmpty(room.OuterEntrances));
            }
        }

        [Fact]
        public void WaterTakesRoomCellsButNeverAnEntrance()
        {
            var floor = RandomFloor(3, 40);
            var water = Enumerable.Range(0, floor.Rows).SelectMany(r => Enumerable.Range(0, floor.Cols).Select(c => new Loc(r, c))).Where(floor.Map.IsWaterCell).ToArray();
            Assert.NotEmpty(water);
            // Water cells still count as room cells for IsRoomCell, but they are never inner
            // entrances.
            Assert.All(water, loc => Assert.True(floor.IsRoomCell(loc) && !floor.Map.IsInnerEntrance(loc)));
            // CollectRoomCellLocs leaves water cells out, unlike IsRoomCell.
            Assert.Empty(floor.CollectRoomCellLocs().Intersect(water));
        }

        [Fact]
        public async Task AFixedFloorComesFromItsMasterLayout()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var setting = new FloorSetting(masters.GetFloorSetting(103));
            // The fixed layout, stairs and player start are read from the setting's fixed-floor
            // master.
            var reader = new FixedFloorReader(setting.FixedFloorMaster);
            var mapData = reader.ReadMapData();
            var floor = new Floor(new MapModel(MapBuilder.BuildFixed(mapData.Map, mapData.StairsLoc, new XorshiftRandom(1)), setting.IsSpotlight, setting.MapChipId, true, null));

            Assert.True(setting.IsFixedFloor);
            Assert.Equal((new Loc(7, 8), new Loc(1, 1)), (floor.StairsLoc, mapData.PlayerLoc.Value));
            // Enemies are read as number and location pairs in the order expected here.
            Assert.Equal(new[] { (4, new Loc(3, 5)), (5, new Loc(7, 3)), (6, new Loc(5, 6)) }, reader.ReadEnemyDataArray());
            Assert.True(floor.Map.IsWaterCell(new Loc(4, 4)) && floor.IsWallCell(new Loc(2, 2)));
            // Every room cell must be reachable from the player's start.
            Assert.Subset(Reach(floor, mapData.PlayerLoc.Value), new HashSet<Loc>(floor.CollectRoomCellLocs()));
        }

        [Fact]
        public void TheMinimapKeepsTheSeenRoomsAcrossAnInterruption()
        {
            var floor = RandomFloor(5, 0);
            var room = floor.FindRoom(floor.StairsLoc);
            // Revealing the stairs cell marks its whole room known, while other rooms stay
            // unknown.
            floor.Map.Reveal(floor.StairsLoc);
            Assert.All(room.Range(true), loc => Assert.True(floor.Map.IsKnown(loc)));
            Assert.False(floor.Map.IsKnown(floor.Rooms.First(e => e != room).RoomCellLocs[0]));

            // A map rebuilt from the minimap interruption data must give back the same data.
            // Forget then clears what was known.
            var restored = new MapModel(floor.Map.MapData, false, 1, false, floor.Map.ToMinimapInterruptionData());
            Assert.Equal(floor.Map.ToMinimapInterruptionData(), restored.ToMinimapInterruptionData());
            restored.Forget();
            Assert.False(restored.IsKnown(floor.StairsLoc));
        }

        [Fact]
        public void MovesAndBlowsDoNotCutWallCorners()
        {
            // Row 1 is a wall, floor, wall, and row 2 is all floor, so (1,1) opens only south to
            // (2,0), (2,1) and (2,2).
            var map = new[,] { { '#', '#', '#' }, { '#', '.', '#' }, { '.', '.', '.' } };
            var floor = new Floor(new MapModel(MapBuilder.Build(map, new Loc(2, 1), 0, new XorshiftRandom(1)), false, 0, false, null));
            Assert.True(floor.CanAdvance(new Loc(1, 1), Dir.S, false));
            // SE from (1,1) to (2,2) passes the wall at (1,2), so the step is refused as a corner
            // cut.
            Assert.False(floor.CanAdvance(new Loc(1, 1), Dir.SE, true));
            // An attack from (2,2) toward NW into (1,1) is refused for the same wall corner at
            // (1,2).
            Assert.False(floor.CanDirectAttack(new Loc(2, 2), Dir.NW));
            Assert.False(floor.CanAdvance(new Loc(1, 1), Dir.N, true));
        }
    }
}
