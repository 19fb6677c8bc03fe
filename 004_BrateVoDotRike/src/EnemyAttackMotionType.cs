/*
 * Names enemy attack animations with explicit values 0 to 12; a new motion needs a new number so
 * that existing values keep their meaning.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// The animation an enemy attacks with.
    /// </summary>
    public enum EnemyAttackMotionType
    {
        Goblin_Knight = 0,
        BodyAttack = 1,
        Double = 2,
        DrainSwing = 3,
        DrainThrust = 4,
        KatanaAttack = 5,
        KatanaTurn = 6,
        ShootArrow = 7,
        SlashOrThrust = 8,
        SpearDistant1 = 9,
        SpearDistant12_1Warikomi = 10,
        Thrust = 11,
        Wing = 12,
    }
}
