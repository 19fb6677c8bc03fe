using System;

namespace InGame
{
    /// <summary>
    /// Flags with no zero member, so an empty set has no name.
    /// </summary>
    [Flags]
    public enum SystemEventFlags
    {
        PersistentPoison = 1,
        Squall = 0x2,
        Guardian = 0x4,
    }
}
