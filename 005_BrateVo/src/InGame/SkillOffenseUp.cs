/*
 * Status skill that gives the OffenseUp status. It only supplies SkillStatusBase with the status
 * type, the two sounds and the rising effect. Status_Use runs the base Run on the user and then
 * pauses for half a second. Hit and Apply are not overridden, so they behave as SkillStatusBase
 * defines.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillOffenseUp
        : SkillStatusBase
    {
        public SkillOffenseUp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override BrateVo.DotRike.StatusType StatusType
        {
            get
            {
                return StatusType.OffenseUp;
            }
        }

        protected override WelneLio.Audio.IPlayList AppliedSe
        {
            get
            {
                return SoundEffects.EffectGoodness2;
            }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override WelneLio.Audio.IPlayList ApplyingEffectSe
        {
            get
            {
                return SoundEffects.EffectStatusRise;
            }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
