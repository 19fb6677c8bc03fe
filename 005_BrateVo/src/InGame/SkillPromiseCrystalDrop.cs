/*
 * Status skill that gives the PromiseCrystalDrop status, with the rising effect and the sounds
 * supplied to SkillStatusBase. It never applies to a player: Use checks the user, Hit and Apply
 * check the target, and a player gets the not-working log instead. Any other character goes
 * through the base Run.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillPromiseCrystalDrop
        : SkillStatusBase
    {
        public SkillPromiseCrystalDrop(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override BrateVo.DotRike.StatusType StatusType
        {
            get
            {
                return BrateVo.DotRike.StatusType.PromiseCrystalDrop;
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
            if(sender as Player != null)
            {
                yield return LogNotWorking(sys);
                // The yield break after the log keeps Run from also running on the player.
                yield break;
            }

            yield return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            if (target as Player != null)
            {
                yield return LogNotWorking(sys);
                yield break;
            }

            // Hit and Apply act on the target, not the sender, so any non-player target gains the
            // status through Run.
            yield return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            if (target as Player != null)
            {
                yield return LogNotWorking(sys);
                yield break;
            }

            yield return Run(target, sys);
        }
    }
}
