/*
 * Status skill that inflicts persistent poison. It supplies SkillStatusBase with the status type,
 * the sounds and the poison effect. Every entry point goes straight to the base Run: Use on the
 * user, and Hit and Apply on the target, with no extra checks.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillPersistentPoison
        : SkillStatusBase
    {
        public SkillPersistentPoison(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override BrateVo.DotRike.StatusType StatusType
        {
            get
            {
                return StatusType.PersistentPoison;
            }
        }

        protected override WelneLio.Audio.IPlayList AppliedSe
        {
            get
            {
                return SoundEffects.PlayerMagicalAttack;
            }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.PersistentPoison(target);
        }

        protected override WelneLio.Audio.IPlayList ApplyingEffectSe
        {
            get
            {
                return SoundEffects.EffectStatusPoison;
            }
        }

        /// <summary>
        /// Status_Use returns Run directly instead of yielding it inside its own coroutine, so no
        /// pause follows.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        /// <summary>
        /// Hit and Apply ignore the sender; only the target's status changes.
        /// </summary>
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
