/*
 * Enemy skill that drains a level from a player target and gives the lost experience to the caster
 * as an experience bonus. After the skill animation, the lowering effect and the caster's return
 * to walking run in parallel. The level change is applied only after both have finished.
 */
namespace InGame
{
    public class SkillLevelDown
        : SkillBase
    {
        public SkillLevelDown(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EnemyDemonLevelDown);

            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(12);

            yield return sys.Parallel(
                SSEffect.Lower(target),
                RestoreWalk(sender));

            var targetPlayer = target as Player;
            // Non-player targets, and players already at level 1, get the not-working log instead.
            if (targetPlayer != null && targetPlayer.LevelValue > 1)
            {
                var expReduced = targetPlayer.ForceLevelDown(sys.MasterGetter.PlayerExpTable, sys.Random);
                sender.IncreaseExpBonus(expReduced);
                // LevelValue is read after ForceLevelDown, so the message shows the new, lowered
                // level.
                sys.Message(string.Format(
                    BrateVo.DotRike.TermDefinition.DungeonPage.SkillLevelDownFormat, 
                    targetPlayer.Name,
                    targetPlayer.LevelValue));
                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectSleep);
                yield return new UnityEngine.WaitForSeconds(0.5f);
            }
            else
            {
                yield return LogNotWorking(sys);
            }
        }

        /// <summary>
        /// Waits on the character's animation, then puts the character back into its walk
        /// animation.
        /// </summary>
        System.Collections.IEnumerator RestoreWalk(CharacterBase target)
        {
            yield return target.WaitAnimation(-1);
            target.PlayWalk();
        }
    }
}
