/*
 * Names the kinds of player act, from moving, attacking and sleeping to using, throwing, taking,
 * identifying or applying items that are owned or lying underfoot. None, value 0, is the default.
 */
namespace InGame
{
    public enum PlayerActType
    {
        None,
        Move,
        Stepping,
        Attack,
        Swing,
        UseOwnItem,
        PutOwnItem,
        ThrowOwnItem,
        UseFootItem,
        ThrowFootItem,
        TakeFootItem,
        ShootArrow,
        Sleep,
        Discard,
        FireTrapByFootCommand,
        IdentifyOwnItemByOwnItem,
        IdentifyOwnItemByFootItem,
        EncounterMimic,
        SwapFootItem,
        ApplyOwnItemByOwnItem,
        ApplyOwnItemByFootItem,
        Stay,
        IdentifyFootItemByOwnItem,
        MoveButShadowbind,
    }
}
