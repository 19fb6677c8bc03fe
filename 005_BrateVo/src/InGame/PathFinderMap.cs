using System.Collections.Generic;
using WelneLio.Graphs;

namespace InGame
{
    /// <summary>
    /// The floor as a graph for AStarPathFinder: a step is allowed where a character that cannot
    /// cross water may walk, and not onto the occupied cells (none when null).
    /// </summary>
    public class PathFinderMap : IGraphMap
    {
        readonly Floor _floor;
        readonly ICollection<Loc> _occupiedLocs;

        public PathFinderMap(Floor floor, ICollection<Loc> occupiedLocs)
        {
            _floor = floor;
            _occupiedLocs = occupiedLocs;
        }

        public bool CanMove(GraphPosition from, GraphPosition to)
        {
            var fromLoc = Loc.FromGraphPosition(from);
            var toLoc = Loc.FromGraphPosition(to);
            if (_occupiedLocs != null && _occupiedLocs.Contains(toLoc)) return false;
            return _floor.CanAdvance(fromLoc, fromLoc.Toward(toLoc), false);
        }
    }
}
