/*
 * Confusion status skill: supplies the status type, sounds and on-screen effect to
 * SkillStatusBase. Its three entry points all go to the shared Run routine, with the user as
 * subject for Use and the other character for Hit and Apply.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 混乱スキル
    /// </summary>
    public class SkillConfusion : SkillStatusBase
    {
        protected override StatusType StatusType
        {
            get { return StatusType.Confusion; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectBadness; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Confusion(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusConfusion; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        /// <summary>
        /// As an iterator itself, Status_Apply calls Run only when the routine is first advanced,
        /// whereas Status_Use and Status_Hit call it at once.
        /// </summary>
        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }

        public SkillConfusion(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }
    }
}
