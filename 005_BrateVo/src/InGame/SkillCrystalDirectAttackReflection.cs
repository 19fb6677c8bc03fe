/*
 * Fills in the shared status-skill flow of SkillStatusBase for the DirectAttackReflection status.
 * It supplies the status type, the rise effect coroutine shown on the target and two sound
 * effects. Status_Use passes the same sender and system on to the base Run.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the user reflects direct attacks for Value1 turns, by the rate the other values give.
    /// </summary>
    public class SkillCrystalDirectAttackReflection : SkillStatusBase
    {
        public SkillCrystalDirectAttackReflection(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.DirectAttackReflection; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }

        /// <summary>
        /// Returns the effect coroutine unstarted, and the caller decides when it runs.
        /// </summary>
        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusRise; } }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }
    }
}
