/*
 * Curse trap: when a player steps on it, the trap plays the curse effect and sound and curses
 * equipment partway through the animation, then lets the effect finish. Other characters are
 * unaffected.
 */
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System.Collections;
using System.Collections.Generic;

namespace InGame
{
    /// <summary>
    /// トラップ「のろい」
    /// </summary>
    public class SkillTrapCurse : SkillBase
    {
        public SkillTrapCurse(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var senderPlayer = sender as Player;
            if (senderPlayer != null)
            {
                // The effect is disposed when the using block exits after its animation finishes.
                using (var effect = SSEffect.GetCurse(senderPlayer))
                {
                    effect.Play();
                    sys.Play(SoundEffects.EffectBadness);
                    // Lets the effect reach an intermediate point before the equipment is cursed.
                    yield return effect.WaitAnimation(60);
                    yield return Proc.CurseEquipment(senderPlayer, sys);
                    yield return effect.WaitAnimation();
                }
            }
        }
    }
}
