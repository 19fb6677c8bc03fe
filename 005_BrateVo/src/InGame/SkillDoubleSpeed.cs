/*
 * Gives SkillStatusBase the DoubleSpeed status together with its sounds and the rise animation,
 * and sends every entry point to the inherited Run; the three overrides differ only in which
 * character Run receives.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Status skill that doubles the speed of the user, or of the struck or applied target, for Value1 turns.
    /// </summary>
    public class SkillDoubleSpeed : SkillStatusBase
    {
        public SkillDoubleSpeed(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.DoubleSpeed; } }

        /// <summary>
        /// Goodness2 marks the status as a buff, as for defense up; the blindness skill uses
        /// Badness2 instead.
        /// </summary>
        protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusRise; } }

        /// <summary>
        /// On Use the sender speeds itself up; Hit and Apply below speed up the target.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
