/*
 * Halves a target's HP on hit, unless the target resists through Resist_StatusLow, in which case
 * only the resist popup is shown.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillHalveHp : SkillBase
    {
        public SkillHalveHp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);
            if (target.Guard(AbilityType.Resist_StatusLow, sys.Random))
            {
                yield return EffectPopupResist(target, sys);
                yield break;
            }
            // The lowering effect is awaited before HalveHp, so the HP change and its message come
            // after the animation.
            sys.Play(SoundEffects.EffectStatusLower);
            yield return SSEffect.Lower(target);
            target.HalveHp();
            sys.Msg.HalveHp(target);
            sys.Play(SoundEffects.EffectBadness);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
