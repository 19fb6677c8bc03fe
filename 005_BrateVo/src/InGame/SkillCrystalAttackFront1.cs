using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: a direct attack on the enemy on the tile in front, or a swing at the air.
    /// </summary>
    public class SkillCrystalAttackFront1 : SkillBase
    {
        public SkillCrystalAttackFront1(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            var target = sys.FindEnemy(sender.Front());
            if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            else
                yield return ProcPlayerSwing.Run(player, sys);
        }
    }
}
