namespace BrateVo.DotRike
{
    /// <summary>
    /// The store platform a PlatformId belongs to.
    /// </summary>
    public enum ClientPlatformType
    {
        None = 0,
        Android = 1,
        IOS = 2,
        Desktop = 3,
    }
}
