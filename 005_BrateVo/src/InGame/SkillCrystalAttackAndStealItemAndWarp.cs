/*
 * Player skill that hands the whole action to SkillCrystalStealItemAndWarp.StealItemAndWarp, with
 * isMissAttack set to true.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillCrystalAttackAndStealItemAndWarp : SkillBase
    {
        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            yield return SkillCrystalStealItemAndWarp.StealItemAndWarp((Player)sender, isMissAttack: true, sys: sys);
        }

        public SkillCrystalAttackAndStealItemAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }
    }
}
