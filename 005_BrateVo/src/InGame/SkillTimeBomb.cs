/*
 * Status skill that applies the time-bomb status, supplying its sound effects and visual effect to
 * the shared status skill flow.
 */
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 時限破裂
    /// </summary>
    public class SkillTimeBomb : SkillStatusBase
    {
        public SkillTimeBomb(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Selects which status the base class applies.
        /// </summary>
        protected override StatusType StatusType { get { return StatusType.TimeBomb; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.TimeBomb(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusDeepSleep; } }

        /// <summary>
        /// When the skill is used, the status goes on the user itself; when it hits, the status
        /// goes on the target. Both cases go through the base Run.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
