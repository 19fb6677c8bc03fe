/*
 * Enemy skill by which a raccoon enemy turns into a different enemy. After the skill animation, a
 * smoke effect runs in parallel with Transformation. Transformation asks the system for a
 * replacement enemy id, removes the raccoon through OnDied, and places the new enemy on the same
 * tile facing the same direction.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRaccoonTransformation
        : SkillBase
    {
        public SkillRaccoonTransformation(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        IEnumerator Transformation(Enemy raccoon, MainSystem sys)
        {
            yield return raccoon.WaitAnimation(16);

            // A candidate is rejected if it has the raccoon's own id or uses either of the two
            // last-boss raccoon images.
            Predicate<EnemyMaster> isExclude = e =>
            {
                // 自分自身は除外
                if (e.Id == raccoon.Id)
                {
                    return true;
                }

                // ラスボスは除外
                if (e.ImageId == (int)EnemyImageId.RaccoonLastBoss
                    || e.ImageId == (int)EnemyImageId.RaccoonLastBossAnother)
                {
                    return true;
                }

                return false;
            };

            var toEnemyId = sys.PickUpEnemyTransformationId(isExclude);
            // With no candidate left, nothing happens and the raccoon stays as it is.
            if (toEnemyId.HasValue)
            {
                raccoon.OnDied(DeathCauseType.System, false, sys);
                sys.PlaceEnemy(toEnemyId.Value, raccoon.Loc, raccoon.Dir);

                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectTransformation);
            }
        }

        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(6);

            yield return sys.Parallel(
                SSEffect.Smoke(sender.ActualPosition),
                Transformation(sender, sys));
        }
    }
}
