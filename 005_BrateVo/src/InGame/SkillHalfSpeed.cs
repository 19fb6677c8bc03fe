/*
 * Applies the HalfSpeed status through SkillStatusBase, supplying the status type, the badness
 * sound, and the lowering effect with its own sound.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillHalfSpeed : SkillStatusBase
    {
        public SkillHalfSpeed(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.HalfSpeed; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectBadness; } }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Lower(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusLower; } }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }

        /// <summary>
        /// Hit and Apply slow the target, whereas Status_Use slows the user; all three delegate to
        /// the base Run.
        /// </summary>
        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }
    }
}
