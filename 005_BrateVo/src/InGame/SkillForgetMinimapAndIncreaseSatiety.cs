/*
 * Using it plays the badness sound, erases the minimap and shows the forget message, then raises
 * the user's satiety by Value1 through SkillBread.RecoverySatiety and pauses for half a second.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillForgetMinimapAndIncreaseSatiety : SkillBase
    {
        public SkillForgetMinimapAndIncreaseSatiety(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectBadness);
            sys.ForgetMinimap();
            sys.Message(TermDefinition.DungeonPage.SkillForgetMinimap);
            var satietyUpValue = Value1;
            SkillBread.RecoverySatiety(sender, sys, satietyUpValue);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
