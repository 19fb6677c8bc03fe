namespace InGame
{
    /// <summary>
    /// Normal is zero, the default; Highest acts run before every other list and block it.
    /// </summary>
    public enum ActPriority
    {
        Normal,
        Highest,
    }
}
