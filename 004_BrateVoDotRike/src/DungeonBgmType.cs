namespace BrateVo.DotRike
{
    /// <summary>
    /// The music an expedition plays.
    /// </summary>
    public enum DungeonBgmType
    {
        Normal = 0,
    }
}
