using System;

namespace InGame
{
    /// <summary>
    /// None is the empty set, which ActUpdater.Clear restores.
    /// </summary>
    [Flags]
    public enum SystemEventFlags
    {
        None = 0,
        PersistentPoison = 1,
        Squall = 0x2,
        Guardian = 0x4,
    }
}
