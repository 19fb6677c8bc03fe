using System.Collections;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Motions shared by the characters' attacks.
    /// </summary>
    public static class CharacterUtils
    {
        /// <summary>
        /// An attacker is drawn over the row below its own, so its lunge covers its neighbours.
        /// </summary>
        public static float GetAttackPositionZ(CharacterBase character)
        {
            return (character.Loc + new Loc(1, 0)).ToPosition().z - SSCharacter.GetThresholdZ();
        }

        /// <summary>
        /// Where an enemy lunges to: a third of the way toward its target, drawn in front.
        /// </summary>
        public static Vector3 CalcEnemyAttackDstPosition(Enemy enemy, CharacterBase target)
        {
            var position = Vector3.Lerp(enemy.Position, target.Position, 1f / 3f);
            return position.SubstituteZ(GetAttackPositionZ(enemy));
        }

        /// <summary>
        /// The enemy swings at the player, up to the frame where the blow lands.
        /// </summary>
        public static IEnumerator DirectAttackAnimation(Enemy enemy, Player player, MainSystem sys)
        {
            enemy.PlayAttack(enemy.Toward(player));
            yield return enemy.WaitAnimation(enemy.AnimParams.AttackHitStartFrameNo);
        }

        /// <summary>
        /// The enemy casts its skill at the player, up to the frame where it lands.
        /// </summary>
        public static IEnumerator SkillAttackAnimation(Enemy enemy, Player player, MainSystem sys)
        {
            enemy.PlaySkill(enemy.Toward(player));
            yield return enemy.WaitAnimation(enemy.AnimParams.AttackHitStartFrameNo);
        }

        /// <summary>
        /// Back to walking once the current motion ends.
        /// </summary>
        public static IEnumerator RestoreWalk(Enemy enemy)
        {
            return enemy.RestoreWalkAnimation();
        }
    }
}
