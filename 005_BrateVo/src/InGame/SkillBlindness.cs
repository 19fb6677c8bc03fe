/*
 * Applies the Blindness status through the SkillStatusBase hooks, supplying the status type,
 * sounds and visual effect. Both use and hit end in Run on the affected character. Use blinds the
 * sender passed in; Hit blinds the target.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Blindness skill.
    /// </summary>
    public class SkillBlindness : SkillStatusBase {
        public SkillBlindness(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) {
        }

        protected override StatusType StatusType {
            get { return StatusType.Blindness; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectBadness2; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target) {
            return SSEffect.Blindness(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusBlindness; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }

        /// <summary>
        /// The target is passed in the sender position so that Status_Use, and therefore Run, acts
        /// on the hit character.
        /// </summary>
        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Status_Use(target, sys);
        }
    }
}
