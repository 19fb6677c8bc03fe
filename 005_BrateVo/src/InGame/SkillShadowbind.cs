/*
 * Applies the Shadowbind status through SkillStatusBase. The Lower effect and its sound play
 * during the applying step, and a second badness sound plays once the status sticks. Every entry
 * hook funnels into the base Run routine, so validation, guard draws and logging are shared with
 * the other status skills.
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
    public class SkillShadowbind : SkillStatusBase
    {
        public SkillShadowbind(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.Shadowbind; }
        }

        protected override IPlayList AppliedSe
        {
            get { return ResourceModel.SoundEffects.EffectBadness2; }
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return ResourceModel.SoundEffects.EffectStatusLower; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Lower(target);
        }

        /// <summary>
        /// Use binds the caster itself, while Hit and Apply bind the target. All three call the
        /// same Run, with neither the log nor the popup suppressed.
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
