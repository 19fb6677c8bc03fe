/*
 * Conditions that decide when a skill may be used, numbered 0 to 12. They are followed by a second
 * set of names in the same order, each equal to the member in its position, so Always is 5 like
 * Any.
 */
namespace BrateVo.DotRike
{
    public enum SkillConditionType
    {
        None = 0,
        CanDirectAttack = 1,
        Neighbor = 2,
        NeighborOrSameRoom = 3,
        StraightLine = 4,
        Any = 5,
        SameRoomInRange = 6,
        ForSatanDragon = 7,
        NeighborOrSameRoomInRange = 8,
        CanDirectAttackAndTargetStatusIsInvincible = 9,
        CanDirectAttackAndTargetStatusIsDoubleSpeed = 10,
        BreadPursuerAndTargetStatusIsInvincible = 11,
        BreadPursuerAndTargetStatusIsDoubleSpeed = 12,

        // Names the dungeon's enemy logic uses, in the same order.
        IsNeighborEnemyAndCanDirectAttack = CanDirectAttack,
        IsNeighborEnemy = Neighbor,
        IsNeighborEnemyOrExistInSameRoom = NeighborOrSameRoom,
        PositionRelationStraightLine = StraightLine,
        Always = Any,
        IsInMySight = SameRoomInRange,
        IsStraightLineInRoom = ForSatanDragon,
        IsNeighborEnemyOrExistInMySight = NeighborOrSameRoomInRange,
        /// <summary>
        /// These aliases share values with the Invincible and DoubleSpeed members, for example
        /// IsInMissionInSameRoom is 11. A switch cannot list both names of one value as case
        /// labels, and ToString may print either name.
        /// </summary>
        IsNeighborAndCanDirectAttackAndPlayerConfusion = CanDirectAttackAndTargetStatusIsInvincible,
        IsNeighborAndCanDirectAttackAndPlayerPoison = CanDirectAttackAndTargetStatusIsDoubleSpeed,
        IsInMissionInSameRoom = BreadPursuerAndTargetStatusIsInvincible,
        IsInMissionInMySight = BreadPursuerAndTargetStatusIsDoubleSpeed,
    }
}
