/*
 * Player skill: attacks the enemy in front when it is in reach and swings otherwise. In both cases
 * the player warps afterwards, once the attack or swing has finished.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    public class SkillCrystalAttackAndWarp : SkillBase
    {
        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player) sender;

            var target = sys.FindEnemy(sender.Front());
            if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            else
                yield return ProcPlayerSwing.Run(player, sys);

            yield return sys.Warp(sender);
        }

        public SkillCrystalAttackAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }
    }
}
