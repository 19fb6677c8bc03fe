using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Bit flags; All is 0x7F, the OR of every single flag.
    /// </summary>
    [Flags]
    public enum SealType
    {
        None	= 0x0,
        Potion	= 0x1,
        Magic	= 0x2,
        Wand	= 0x4,
        Weapon	= 0x8,
        Shield	= 0x10,
        Crystal	= 0x20,
        Food	= 0x40,
        All     = 0x7F,

        // Names the result and dungeon dialogs use: every seal kept, and each seal's trophy icon
        // in the order above.
        Full            = All,
        LongFloors      = Potion,
        ManyInhabitants = Magic,
        ManyTresures    = Wand,
        WeakLevel       = Weapon,
        WeakPower       = Shield,
        SmallBag        = Crystal,
        NoBackPack      = Food,
    }
}
