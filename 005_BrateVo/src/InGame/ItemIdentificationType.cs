/*
 * Flags that give each item kind a single bit, from 1 to 256. All is -1, so every bit is set and
 * it contains every kind.
 */
using System;

namespace InGame
{
    [Flags]
    public enum ItemIdentificationType
    {
        None = 0,
        Arrow = 1,
        Food = 2,
        Gold = 4,
        Magic = 8,
        Potion = 16,
        Accessory = 32,
        Shield = 64,
        Wand = 128,
        Weapon = 256,
        All = -1
    }
}
