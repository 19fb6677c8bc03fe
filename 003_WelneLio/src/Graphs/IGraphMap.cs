namespace WelneLio.Graphs
{
    /// <summary>
    /// A grid graph for AStarPathFinder: whether one step between two neighbouring nodes (the
    /// eight around a node) is allowed.
    /// </summary>
    public interface IGraphMap
    {
        bool CanMove(GraphPosition from, GraphPosition to);
    }
}
