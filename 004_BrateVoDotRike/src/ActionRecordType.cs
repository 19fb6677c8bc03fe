namespace BrateVo.DotRike
{
    /// <summary>
    /// Discriminator of ActionRecord: what kind of master its progress is counted for.
    /// </summary>
    public enum ActionRecordType
    {
        Dungeon = 1,
        Expedition = 2,
    }
}
