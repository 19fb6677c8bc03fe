/*
 * Flag bits for skill damage attributes that can be combined with bitwise OR; Thunder is 8 and
 * MetalBodyDefenseBreak is 16.
 */
using System;

namespace InGame
{
    [Flags]
    public enum SkillDamageAttribute
    {
        None = 0,
        Fire = 1,
        Ice = 2,
        Thunder = 8,
        MetalBodyDefenseBreak = 16
    }
}
