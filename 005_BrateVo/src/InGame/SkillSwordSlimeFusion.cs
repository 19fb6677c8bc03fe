/*
 * An enemy merges with an adjacent enemy into the enemy master given by Value1. Apply lunges
 * toward the target and then runs smoke and Appear in parallel. Appear hides the sender, removes
 * the target, places the fused enemy with the target's tile and facing, and removes the sender
 * after a pause.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSwordSlimeFusion : SkillBase
    {
        public SkillSwordSlimeFusion(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            if (!sender.Loc.IsNeighbor(target.Loc))
            {
                yield break;
            }

            // Ends unless the target is the enemy that sys.FindEnemy reports on the target's own
            // tile.
            if (target != sys.FindEnemy(target.Loc))
            {
                yield break;
            }

            // Sets the lunge depth. A sender with a smaller Row than the target aims at the
            // target's depth minus SSCharacter.GetThresholdZ(); any other sender uses its usual
            // attack depth.
            System.Func<float> calcZ = () =>
            {
                if (sender.Loc.Row < target.Loc.Row)
                {
                    return target.Loc.ToPosition().z - SSCharacter.GetThresholdZ();
                }

                return CharacterUtils.GetAttackPositionZ(sender);
            };
            Vector3 targetPosition = target.Position.SubstituteZ(calcZ());
            sender.PlaySkill(sender.Dir);
            sys.Play(ResourceModel.SoundEffects.EnemyBodyAttack);
            yield return CAction.Move(sender, 0.2f, targetPosition);

            yield return new WaitForSeconds(0.23f);

            var fusionAfterEnemyMasterId = Value1;

            yield return sys.Parallel(
                SSEffect.Smoke(target.ActualPosition),
                Appear(sender, target, fusionAfterEnemyMasterId, target.Loc, target.Dir, sys));
        }

        IEnumerator Appear(Enemy sender, CharacterBase target, int fusionAfterEnemyMasterId, Loc loc, Dir dir,
            MainSystem sys)
        {
            var senderName = sender.Name;
            sys.Play(ResourceModel.SoundEffects.EnemySlimeFusion);
            yield return new WaitForSeconds(0.2f);
            // The target dies before PlaceEnemy takes over its tile. The sender is only hidden
            // here and dies 0.5 seconds later, after the message.
            sender.SetAlpha(0);
            target.OnDied(DeathCauseType.System, false, sys);
            var fusionAfterEnemy = sys.PlaceEnemy(fusionAfterEnemyMasterId, loc, dir, false);
            if (fusionAfterEnemy != null)
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.SkillSwordSlimeFusionFormat,
                    senderName,
                    fusionAfterEnemy.Name));
            }

            yield return new WaitForSeconds(0.5f);
            sender.OnDied(DeathCauseType.System, false, sys);
        }
    }
}
