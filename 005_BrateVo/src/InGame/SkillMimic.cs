/*
 * Skill type with no behaviour of its own; everything it does comes from SkillBase.
 */
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillMimic
        : SkillBase
    {
        public SkillMimic(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }
}
