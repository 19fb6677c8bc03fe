using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Graphs
{
    /// <summary>
    /// A* search for a shortest path on a grid whose steps go to the eight neighbours at a cost of
    /// one each.
    /// </summary>
    public class AStarPathFinder
    {
        static readonly int[] StepXs = { 0, 1, 1, 1, 0, -1, -1, -1 };
        static readonly int[] StepYs = { -1, -1, 0, 1, 1, 1, 0, -1 };

        /// <summary>
        /// The nodes of a shortest path from start to goal in reverse order: goal first, start
        /// last. Null when goal cannot be reached. Among equal paths the same one is always found.
        /// </summary>
        public GraphPosition[] GetReversalPath(GraphPosition start, GraphPosition goal, IGraphMap map)
        {
            Func<GraphPosition, int> estimate = p => Math.Max(Math.Abs(p.X - goal.X), Math.Abs(p.Y - goal.Y));
            var costs = new Dictionary<GraphPosition, int> { { start, 0 } };
            var parents = new Dictionary<GraphPosition, GraphPosition>();
            var open = new List<GraphPosition> { start };
            var closed = new HashSet<GraphPosition>();
            while (open.Count > 0)
            {
                // The open node with the least cost plus estimate; the earliest opened wins ties.
                var current = open.Aggregate((a, b) => costs[b] + estimate(b) < costs[a] + estimate(a) ? b : a);
                if (current.Equals(goal)) return Trace(goal, start, parents);
                open.Remove(current);
                closed.Add(current);
                for (var i = 0; i < StepXs.Length; i++)
                {
                    var next = new GraphPosition(current.X + StepXs[i], current.Y + StepYs[i]);
                    if (closed.Contains(next) || !map.CanMove(current, next)) continue;
                    var cost = costs[current] + 1;
                    int known;
                    if (costs.TryGetValue(next, out known) && known <= cost) continue;
                    if (!costs.ContainsKey(next)) open.Add(next);
                    costs[next] = cost;
                    parents[next] = current;
                }
            }
            return null;
        }

        static GraphPosition[] Trace(GraphPosition goal, GraphPosition start, Dictionary<GraphPosition, GraphPosition> parents)
        {
            var path = new List<GraphPosition> { goal };
            while (!path[path.Count - 1].Equals(start)) path.Add(parents[path[path.Count - 1]]);
            return path.ToArray();
        }
    }
}
