using System;

namespace WelneLio.Graphs
{
    /// <summary>
    /// A node of a grid graph: X is the column, Y the row.
    /// </summary>
    public struct GraphPosition : IEquatable<GraphPosition>
    {
        public GraphPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }

        public bool Equals(GraphPosition other) { return X == other.X && Y == other.Y; }
        public override bool Equals(object obj) { return obj is GraphPosition other && Equals(other); }
        public override int GetHashCode() { return X * 7919 + Y; }
    }
}
