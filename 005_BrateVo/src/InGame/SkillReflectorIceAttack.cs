/*
 * Enemy skill that hits its target with Ice-attribute damage. The attack animation plays first.
 * Then an ice effect on the target runs in parallel with the caster's walk playback. After that,
 * damage rolled between Value1 and Value2 is dealt.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillReflectorIceAttack
        : SkillBase
    {
        public SkillReflectorIceAttack(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes
        {
            get
            {
                return SkillDamageAttribute.Ice;
            }
        }

        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.PlayAttack();
            yield return sender.WaitAnimation(5);

            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectIceballHit);
            // The using block disposes the effect object only after the damage routine finishes,
            // so the effect stays alive through the whole hit.
            using (SSEffectObject effect = SSEffect.GetIce(target))
            {
                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectIceballHit);
                effect.Play();
                yield return sys.Parallel(
                    effect.WaitAnimation(30),
                    sender.PlaybackWalkIfNot());

                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                yield return DamageFixed(target, damage, sender, sys, true);
            }
        }
    }
}
