/*
 * Names where a shot arrow comes from: one that is owned, equipped or placed underfoot.
 */
namespace InGame
{
    public enum ShootArrowCauseType
    {
        Owned,
        Equipped,
        FootPlaced,
    }
}
