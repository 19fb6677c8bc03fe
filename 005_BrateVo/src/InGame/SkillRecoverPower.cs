/*
 * Skill that restores power for the user, or for the target through Hit. Every character gets
 * RecoverPower, but only a player gets the effect message, which is the only part of the coroutine
 * that waits.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRecoverPower
        : SkillBase
    {
        public SkillRecoverPower(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sender.RecoverPower();

            if ((sender as Player) != null)
            {
                yield return sys.EffectMessage(BrateVo.DotRike.TermDefinition.DungeonPage.SkillRecoverPower);
            }
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
