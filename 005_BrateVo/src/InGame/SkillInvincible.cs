/*
 * Grants the Invincible status through SkillStatusBase, supplying the goodness sound and the
 * invincible effect with its own sound.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillInvincible: SkillStatusBase
    {
        public SkillInvincible(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.Invincible; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Invincible(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusInvincible; } }

        /// <summary>
        /// Only Status_Use is overridden, so the status lands on the user; unlike SkillHalfSpeed,
        /// there are no Hit or Apply overrides here.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }
    }
}
