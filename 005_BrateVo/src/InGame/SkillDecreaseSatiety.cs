/*
 * Lowers satiety through the character's own DecreaseSatiety, then plays the badness sound, sends
 * a fixed message and pauses half a second; Use and Hit both funnel into Run, differing only in
 * which character is passed.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Lowers satiety by Value1, never below 0: the user's on Use, the struck target's on Hit.
    /// </summary>
    public class SkillDecreaseSatiety : SkillBase
    {
        public SkillDecreaseSatiety(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            target.DecreaseSatiety(Value1);
            sys.Play(SoundEffects.EffectBadness);
            // The message carries no name or amount, so it reads the same for any target.
            sys.Message(TermDefinition.DungeonPage.SkillDecreaseSatiety);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
