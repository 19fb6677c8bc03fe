/*
 * Hands SkillStatusBase the DeepSleep status and two sound effects, and sends all three of its
 * entry points to the inherited Run with the character who should fall asleep.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Status skill that puts the user, or the struck or applied target, into deep sleep for Value1 turns.
    /// </summary>
    public class SkillDeepSleep : SkillStatusBase
    {
        public SkillDeepSleep(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.DeepSleep; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectSleep; } }

        /// <summary>
        /// ApplyingEffect is not overridden here, unlike the defense, speed and blindness skills,
        /// so the base class's version stands.
        /// </summary>
        protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusDeepSleep; } }

        /// <summary>
        /// Use puts the sender itself to sleep, while Hit and Apply below pass the target.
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
