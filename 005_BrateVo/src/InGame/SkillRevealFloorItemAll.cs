/*
 * Skill that plays a sound first, then calls the system's RevealFloorItemAll for the floor's
 * items, and ends by waiting on the effect message.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRevealFloorItemAll
        : SkillBase
    {
        public SkillRevealFloorItemAll(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness);

            sys.RevealFloorItemAll();
            yield return sys.EffectMessage(BrateVo.DotRike.TermDefinition.DungeonPage.SkillRevealFloorItemAll);
        }
    }
}
