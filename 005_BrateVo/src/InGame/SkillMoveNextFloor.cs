/*
 * Skill that asks for a move to the next floor by reporting IsMoveNextFloorRequested as true. Use
 * only plays the damage action, hides the user and pauses for one second; the move itself is left
 * to whatever reads the flag.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillMoveNextFloor
        : SkillBase
    {
        public override bool IsMoveNextFloorRequested
        {
            get
            {
                return true;
            }
        }

        public SkillMoveNextFloor(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return sender.ActionDamage(sender.Dir);
            sender.Visible = false;
            yield return new WaitForSeconds(1.0f);
        }
    }
}
