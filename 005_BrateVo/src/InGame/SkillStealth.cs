/*
 * Grants Stealth to the user through SkillStatusBase and plays a positive sound once the status is
 * applied. Only Use reaches Run; Hit and Apply keep the base LogNotWorking fallback, and the
 * applying effect stays at its empty default.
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
    public class SkillStealth : SkillStatusBase
    {
        public SkillStealth(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.Stealth; }
        }

        protected override IPlayList AppliedSe
        {
            get { return ResourceModel.SoundEffects.EffectGoodness2; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }
    }
}
