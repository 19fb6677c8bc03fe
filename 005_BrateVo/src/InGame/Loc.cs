using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Graphs;

namespace InGame
{
    /// <summary>
    /// A map cell. Row grows downwards and Col rightwards; a quad (2x2) unit is anchored at its
    /// top-left cell.
    /// </summary>
    public struct Loc : IEquatable<Loc>
    {
        public static readonly Loc Zero = new Loc(0, 0);

        // The interruption data stores a cell as Row * LocBase + Col.
        const int LocBase = 1000;

        public Loc(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; }
        public int Col { get; }

        public static Loc operator +(Loc a, Loc b) { return new Loc(a.Row + b.Row, a.Col + b.Col); }
        public static Loc operator -(Loc a, Loc b) { return new Loc(a.Row - b.Row, a.Col - b.Col); }
        public static bool operator ==(Loc a, Loc b) { return a.Row == b.Row && a.Col == b.Col; }
        public static bool operator !=(Loc a, Loc b) { return !(a == b); }

        public bool Equals(Loc other) { return this == other; }
        public override bool Equals(object obj) { return obj is Loc other && this == other; }
        public override int GetHashCode() { return Row * 7919 + Col; }
        public override string ToString() { return string.Format("({0}, {1})", Row, Col); }

        public static Loc From(int interruptionData)
        {
            return new Loc(interruptionData / LocBase, interruptionData % LocBase);
        }

        public int ToInterruptionData()
        {
            return Row * LocBase + Col;
        }

        public static Loc FromGraphPosition(GraphPosition position)
        {
            return new Loc(position.Y, position.X);
        }

        public GraphPosition ToGraphPosition()
        {
            return new GraphPosition(Col, Row);
        }

        public Loc Forward(Dir dir, int n = 1)
        {
            var delta = dir.Delta();
            return new Loc(Row + delta.Row * n, Col + delta.Col * n);
        }

        public Loc[] Forwards3(Dir dir) { return Forwards(dir.Forwards5().Take(3)); }
        public Loc[] Forwards5(Dir dir) { return Forwards(dir.Forwards5()); }
        public Loc[] Forwards8(Dir dir) { return Forwards(dir.Forwards8()); }

        /// <summary>
        /// Forwards5, then the cell behind.
        /// </summary>
        public Loc[] Forwards5AndBackward(Dir dir) { return Forwards(dir.Forwards5().Concat(new[] { dir.Opposite() })); }

        /// <summary>
        /// The eight surrounding cells, clockwise from the one above.
        /// </summary>
        public Loc[] Neighbors() { return Forwards(Enumerable.Range(0, 8).Select(i => (Dir)i)); }

        Loc[] Forwards(IEnumerable<Dir> dirs)
        {
            var self = this;
            return dirs.Select(d => self.Forward(d)).ToArray();
        }

        /// <summary>
        /// The four cells of a quad unit anchored here.
        /// </summary>
        public Loc[] Quad()
        {
            return new[] { this, new Loc(Row, Col + 1), new Loc(Row + 1, Col), new Loc(Row + 1, Col + 1) };
        }

        /// <summary>
        /// The cells a quad unit anchored here touches in front: the two beyond its edge, or the
        /// one beyond its corner when facing diagonally.
        /// </summary>
        public Loc[] FrontQuad(Dir dir)
        {
            var delta = dir.Delta();
            // The quad's own cell on the facing side.
            var edge = new Loc(Row + (delta.Row > 0 ? 1 : 0), Col + (delta.Col > 0 ? 1 : 0));
            if (dir.IsDiagonal()) return new[] { edge + delta };
            var side = delta.Row == 0 ? new Loc(1, 0) : new Loc(0, 1);
            return new[] { edge + delta, edge + delta + side };
        }

        public bool IsNeighbor(Loc loc) { return ChebyshevDistance(loc) == 1; }

        /// <summary>
        /// Next to this cell up, down, left or right.
        /// </summary>
        public bool IsNeighborCross(Loc loc) { return ManhattanDistance(loc) == 1; }

        /// <summary>
        /// On the same row, column or diagonal.
        /// </summary>
        public bool IsLine(Loc loc)
        {
            var d = loc - this;
            return d.Row == 0 || d.Col == 0 || Math.Abs(d.Row) == Math.Abs(d.Col);
        }

        public int SquareDistance(Loc loc)
        {
            var d = loc - this;
            return d.Row * d.Row + d.Col * d.Col;
        }

        /// <summary>
        /// Counts diagonal steps as 1.
        /// </summary>
        public int ChebyshevDistance(Loc loc)
        {
            return Math.Max(Math.Abs(loc.Row - Row), Math.Abs(loc.Col - Col));
        }

        public int ManhattanDistance(Loc loc)
        {
            return Math.Abs(loc.Row - Row) + Math.Abs(loc.Col - Col);
        }

        /// <summary>
        /// The cell nearest by straight-line distance; the first one wins ties.
        /// </summary>
        public Loc NearestLoc(IEnumerable<Loc> locs)
        {
            var self = this;
            return locs.Aggregate((a, b) => self.SquareDistance(b) < self.SquareDistance(a) ? b : a);
        }

        /// <summary>
        /// The signs of both coordinates: of a difference, the step toward it.
        /// </summary>
        public Loc Sign() { return new Loc(Math.Sign(Row), Math.Sign(Col)); }

        /// <summary>
        /// The direction of the step toward loc; None for this cell itself.
        /// </summary>
        public Dir Toward(Loc loc)
        {
            var sign = (loc - this).Sign();
            for (var d = Dir.N; d <= Dir.NW; d++)
            {
                if (d.Delta() == sign) return d;
            }
            return Dir.None;
        }
    }
}
