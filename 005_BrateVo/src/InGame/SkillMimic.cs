using BrateVo.Clr;
using BrateVo.DotRike;
using BrateVo.DotRike.DataModels;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Adds no behaviour of its own; everything comes from SkillBase.
    /// </summary>
    public class SkillMimic
        : SkillBase
    {
        public SkillMimic(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }
}
