/*
 * Gives SkillStatusBase the Eyewash status, the blindness animation and two bad-news sounds, and
 * routes Use, Hit and Apply to the inherited Run; only Use turns the skill on the sender itself.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Status skill that blinds the eyes of the user, or of the struck or applied target, for Value1 turns.
    /// </summary>
    public class SkillEyewash : SkillStatusBase
    {
        public SkillEyewash(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.Eyewash; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectBadness2; } }

        /// <summary>
        /// SSEffect.Blindness replaces the rise animation that the buff skills play when the status
        /// is put on.
        /// </summary>
        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Blindness(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusBlindness; } }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        /// <summary>
        /// Apply takes the same path as Hit, passing the target and ignoring the sender.
        /// </summary>
        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
