using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: Value1 direct attacks in a row on the enemy in front, stopping once it falls, or a
    /// swing at the air.
    /// </summary>
    public class SkillCrystalSuccessiveAttack : SkillBase
    {
        public SkillCrystalSuccessiveAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            var target = sys.FindEnemy(sender.Front());
            if (target == null || !player.IsReachAttack(player.Dir, sys.Floor))
            {
                yield return ProcPlayerSwing.Run(player, sys);
                yield break;
            }

            // At least one attack is made, whatever Value1 holds.
            for (var i = 0; i < Math.Max(1, Value1) && target.Hp > 0; i++)
            {
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            }
        }
    }
}
