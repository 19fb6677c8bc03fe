using InGame;

namespace BrateVo.DotRike
{
    public static class DirExtensions
    {
        // Row and column steps of N, NE, E, SE, S, SW, W, NW; rows grow downwards.
        static readonly int[] RowDeltas = { -1, -1, 0, 1, 1, 1, 0, -1 };
        static readonly int[] ColDeltas = { 0, 1, 1, 1, 0, -1, -1, -1 };

        /// <summary>
        /// Turns n steps of 45 degrees to the right; None counts as one step left of N.
        /// </summary>
        public static Dir Clockwise(this Dir dir, int n = 1)
        {
            return (Dir)((((int)dir + n) % 8 + 8) % 8);
        }

        public static Dir Anticlockwise(this Dir dir, int n = 1)
        {
            return dir.Clockwise(-n);
        }

        public static Dir Opposite(this Dir dir)
        {
            return dir.Clockwise(4);
        }

        /// <summary>
        /// A right-angle turn to the right.
        /// </summary>
        public static Dir Right(this Dir dir)
        {
            return dir.Clockwise(2);
        }

        public static Dir Left(this Dir dir)
        {
            return dir.Clockwise(-2);
        }

        public static bool IsDiagonal(this Dir dir)
        {
            return dir >= Dir.N && dir <= Dir.NW && ((int)dir & 1) == 1;
        }

        /// <summary>
        /// The step to the neighbouring cell; no facing gives Loc.Zero.
        /// </summary>
        public static Loc Delta(this Dir dir)
        {
            if (dir < Dir.N || dir > Dir.NW) return Loc.Zero;
            return new Loc(RowDeltas[(int)dir], ColDeltas[(int)dir]);
        }

        /// <summary>
        /// The facing first, then the turns to either side, right before left, widening to 90 degrees.
        /// </summary>
        public static Dir[] Forwards5(this Dir dir)
        {
            return new[] { dir, dir.Clockwise(1), dir.Anticlockwise(1), dir.Clockwise(2), dir.Anticlockwise(2) };
        }

        /// <summary>
        /// All eight directions fanned out from the facing like Forwards5, the reverse last.
        /// </summary>
        public static Dir[] Forwards8(this Dir dir)
        {
            return new[]
            {
                dir, dir.Clockwise(1), dir.Anticlockwise(1), dir.Clockwise(2), dir.Anticlockwise(2),
                dir.Clockwise(3), dir.Anticlockwise(3), dir.Opposite()
            };
        }
    }
}
