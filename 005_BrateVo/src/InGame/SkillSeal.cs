/*
 * Applies the Seal status through SkillStatusBase. It supplies the status type, the Seal effect
 * and its sound for the applying step, and the badness sound played once the status sticks. Every
 * entry hook goes through the shared Run routine, so guard draws, already-sealed checks and
 * logging come from the base class.
 */
#region

using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using WelneLio.Randoms;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillSeal : SkillStatusBase
    {
        public SkillSeal(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.Seal; }
        }

        protected override IPlayList AppliedSe
        {
            get { return ResourceModel.SoundEffects.EffectBadness; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Seal(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return ResourceModel.SoundEffects.EffectStatusSeal; }
        }

        /// <summary>
        /// Use seals the caster itself, while Hit and Apply seal the target instead.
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
            yield return Run(target, sys);
        }
    }
}
