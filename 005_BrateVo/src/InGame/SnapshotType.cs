/*
 * Names snapshot triggers: a floor move or a floor event that has occurred.
 */
namespace InGame
{
    public enum SnapshotType
    {
        FloorMoved,
        FloorEventOccured,
    }
}
