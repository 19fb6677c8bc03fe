/*
 * Enemy skill that slows its target by running a half-speed skill on it. After the wand sound and
 * the skill animation, a SkillHalfSpeed is built from this skill's Value1 and the same Owner. It
 * is used on the target in parallel with the caster's return to walking.
 */
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillPinkQueenSlime
        : SkillBase
    {
        public SkillPinkQueenSlime(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.PlayerWand);

            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(12);

            SkillHalfSpeed s = new SkillHalfSpeed(new BrateVo.DotRike.Skill(SkillType.HalfSpeed, new[] { Value1 }), Owner);
            yield return sys.Parallel(
                s.Use(target, sys),
                sender.RestoreWalkAnimation());
        }
    }
}
