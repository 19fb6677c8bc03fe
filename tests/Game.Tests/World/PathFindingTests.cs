/*
 * Tests A* path finding on small hand-drawn floors seen through PathFinderMap. GetReversalPath
 * returns the path from goal to start, or null when walls or occupied cells leave no route.
 */
using System.Linq;
using InGame;
using InGame.FloorBuilder;
using WelneLio.Graphs;
using WelneLio.Randoms;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.World
{
    public class PathFindingTests
    {
        static Floor Floor(params string[] rows)
        {
            // The grid is sized from the first row, so every row must be at least that long.
            var map = new char[rows.Length, rows[0].Length];
            for (var r = 0; r < rows.Length; r++)
                for (var c = 0; c < rows[0].Length; c++)
                    map[r, c] = rows[r][c];
            // (1,1) is passed as the stairs, and every map here has floor there.
            return new Floor(new MapModel(MapBuilder.Build(map, new Loc(1, 1), 0, new XorshiftRandom(1)), false, 0, false, null));
        }

        [Fact]
        public void APathGoesAroundWallsWithoutCuttingCorners()
        {
            var floor = Floor(
                "#######",
                "#..#..#",
                "#..#..#",
                "#.....#",
                "#######");
            // Column 3 is a wall in rows 1 and 2, so the route must dip to row 3.
            var path = new AStarPathFinder().GetReversalPath(new Loc(1, 1).ToGraphPosition(), new Loc(1, 5).ToGraphPosition(), new PathFinderMap(floor, null));

            // The path comes back goal first, so it is reversed to run from start to goal.
            var locs = path.Select(Loc.FromGraphPosition).Reverse().ToArray();
            // Corner rules force (1,1), (2,2), (3,2), (3,3), (3,4), (2,5), (1,5), seven cells. A
            // diagonal from (2,2) to (3,3) would cut the wall at (2,3).
            Assert.Equal((new Loc(1, 1), new Loc(1, 5), 7), (locs.First(), locs.Last(), locs.Length));
            Assert.Contains(new Loc(3, 3), locs);
            // Each consecutive pair must be one legal step on the floor.
            Assert.All(locs.Zip(locs.Skip(1), (a, b) => (a, b)), step => Assert.True(floor.CanAdvance(step.a, step.a.Toward(step.b), false)));
        }

        [Fact]
        public void NoPathThroughWallsOrOccupiedCells()
        {
            var floor = Floor(
                "#####",
                "#.#.#",
                "#.#.#",
                "#####");
            var finder = new AStarPathFinder();
            // Column 2 walls the two halves apart, so no path exists.
            Assert.Null(finder.GetReversalPath(new Loc(1, 1).ToGraphPosition(), new Loc(1, 3).ToGraphPosition(), new PathFinderMap(floor, null)));

            var corridor = Floor("#####", "#...#", "#####");
            // Marking (1,2) occupied blocks the corridor's only middle cell, so no path exists.
            var blocked = new PathFinderMap(corridor, new[] { new Loc(1, 2) });
            Assert.Null(finder.GetReversalPath(new Loc(1, 1).ToGraphPosition(), new Loc(1, 3).ToGraphPosition(), blocked));
        }
    }
}
