/*
 * Tests the compass arithmetic of Dir, with the eight directions in clockwise order from north and
 * the named aliases, and the grid arithmetic of Loc, where rows grow southward and columns grow
 * eastward.
 */
using System.Linq;
using BrateVo.DotRike;
using InGame;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.World
{
    public class LocDirTests
    {
        [Fact]
        public void DirectionsTurnClockwiseFromNorthAndEveryAliasIsOneOfTheEight()
        {
            // Right and Left turn by a quarter, and Opposite by half.
            Assert.Equal((Dir.E, Dir.W, Dir.S), (Dir.N.Right(), Dir.N.Left(), Dir.N.Opposite()));
            // Clockwise turns one eighth per step, so E turned three steps passes SE and S and
            // ends at SW.
            Assert.Equal((Dir.N, Dir.NW, Dir.SW), (Dir.NW.Clockwise(), Dir.N.Anticlockwise(), Dir.E.Clockwise(3)));
            // The order is the facing, the clockwise diagonal, the anticlockwise diagonal, the
            // clockwise side and then the anticlockwise side.
            Assert.Equal(new[] { Dir.S, Dir.SW, Dir.SE, Dir.W, Dir.E }, Dir.S.Forwards5());
            // Forwards8 ends with the direction opposite the facing.
            Assert.Equal(Dir.N, Dir.S.Forwards8().Last());
            Assert.Equal((true, false, false), (Dir.SW.IsDiagonal(), Dir.W.IsDiagonal(), Dir.None.IsDiagonal()));
            // Every alias equals one of the eight, with Front being S.
            Assert.Equal(new[] { Dir.N, Dir.NE, Dir.E, Dir.SE, Dir.S, Dir.SW, Dir.W, Dir.NW },
                new[] { Dir.Up, Dir.TopRight, Dir.Right, Dir.BottomRight, Dir.Front, Dir.LeftDown, Dir.Left, Dir.LU });
        }

        [Fact]
        public void LocsStepRowsDownwardAndMeasureDistances()
        {
            var loc = new Loc(5, 5);
            // North lowers the row and east raises the column, so NE from (5,5) gives (4,6).
            Assert.Equal(new Loc(4, 6), loc.Forward(Dir.NE));
            Assert.Equal(new Loc(5, 2), loc.Forward(Dir.W, 3));
            Assert.Equal(new Loc(2, 3) , new Loc(5, 5) - new Loc(3, 2));
            // (9,1) is 4 rows down and 4 columns left, so the direction is SW. Toward the same
            // cell gives None.
            Assert.Equal((Dir.SW, Dir.N, Dir.None), (loc.Toward(new Loc(9, 1)), loc.Toward(new Loc(0, 5)), loc.Toward(loc)));
            // To (8,1) the steps are 3 rows and 4 columns: the largest is 4, the sum is 7, and 9
            // plus 16 is 25.
            Assert.Equal((4, 7, 25), (loc.ChebyshevDistance(new Loc(8, 1)), loc.ManhattanDistance(new Loc(8, 1)), loc.SquareDistance(new Loc(8, 1))));
            // (6,6) is a diagonal neighbour, so it is not a cross neighbour. (2,8) is 3 up and 3
            // right on a diagonal, while (2,7) is on no line.
            Assert.Equal((true, false, true, false), (loc.IsNeighbor(new Loc(6, 6)), loc.IsNeighborCross(new Loc(6, 6)), loc.IsLine(new Loc(2, 8)), loc.IsLine(new Loc(2, 7))));
            // (6,4) and (4,6) are equally close, and the earlier candidate is expected.
            Assert.Equal(new Loc(6, 4), loc.NearestLoc(new[] { new Loc(9, 9), new Loc(6, 4), new Loc(4, 6) }));
            // Neighbors gives eight distinct cells, each adjacent.
            Assert.Equal(8, loc.Neighbors().Distinct().Count(loc.IsNeighbor));
            Assert.Equal(loc, Loc.From(loc.ToInterruptionData()));
            Assert.Equal(loc, Loc.FromGraphPosition(loc.ToGraphPosition()));
        }

        [Fact]
        public void AQuadIsAnchoredAtItsTopLeftAndFacesFromItsEdge()
        {
            var loc = new Loc(5, 5);
            // The quad is the 2 by 2 block whose top-left is loc, listed row by row.
            Assert.Equal(new[] { new Loc(5, 5), new Loc(5, 6), new Loc(6, 5), new Loc(6, 6) }, loc.Quad());
            // The cells in front lie past the quad's edge: north gives row 4 over columns 5 and 6,
            // and east gives column 7 over rows 5 and 6.
            Assert.Equal(new[] { new Loc(4, 5), new Loc(4, 6) }, loc.FrontQuad(Dir.N));
            Assert.Equal(new[] { new Loc(5, 7), new Loc(6, 7) }, loc.FrontQuad(Dir.E));
            // SW gives only the diagonal corner cell below and left of the block.
            Assert.Equal(new[] { new Loc(7, 4) }, loc.FrontQuad(Dir.SW));
        }
    }
}
