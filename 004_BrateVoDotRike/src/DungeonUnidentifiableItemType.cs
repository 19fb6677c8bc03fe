namespace BrateVo.DotRike
{
    /// <summary>
    /// Which items start unidentified in a dungeon.
    /// </summary>
    public enum DungeonUnidentifiableItemType
    {
        None = 0,
    }
}
