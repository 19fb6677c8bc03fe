using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Status skill that puts the user into adversity for Value1 turns; only the Use path is overridden.
    /// </summary>
    public class SkillAdversity : SkillStatusBase
    {
        public SkillAdversity(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override StatusType StatusType { get { return StatusType.Adversity; } }

        protected override IPlayList AppliedSe { get { return SoundEffects.EffectGoodness2; } }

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
