using System.Collections;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// The player's attack at the air in front, when nothing is there to hit.
    /// </summary>
    public static class ProcPlayerSwing
    {
        public static IEnumerator Run(Player player, MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyAttackSwing);
            yield return player.ActionAttack(player.Dir, player.Position);
        }
    }
}
