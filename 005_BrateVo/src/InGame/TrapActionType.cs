/*
 * Names the trap actions: Close, value 0 and the default, or Fire.
 */
namespace InGame
{
    public enum TrapActionType
    {
        Close,
        Fire,
    }
}
