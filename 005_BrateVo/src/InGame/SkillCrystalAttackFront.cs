using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: a direct attack on the first enemy straight ahead, however far, or a swing at the
    /// air when there is none.
    /// </summary>
    public class SkillCrystalAttackFront : SkillBase
    {
        public SkillCrystalAttackFront(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            var target = sys.FindFrontEnemy(player.Loc, player.Dir).Target as Enemy;
            if (target != null)
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            else
                yield return ProcPlayerSwing.Run(player, sys);
        }
    }
}
