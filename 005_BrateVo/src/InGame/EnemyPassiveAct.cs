/*
 * Names the passive acts an enemy can have; None, value 0, is the default.
 */
namespace InGame
{
    public enum EnemyPassiveAct
    {
        None,
        Blast,
        Division,
        Warp,
    }
}
