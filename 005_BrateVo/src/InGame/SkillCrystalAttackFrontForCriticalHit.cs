using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: a critical hit on the enemy in front for a damage roll between Value1 and Value2,
    /// or a swing at the air.
    /// </summary>
    public class SkillCrystalAttackFrontForCriticalHit : SkillBase
    {
        public SkillCrystalAttackFrontForCriticalHit(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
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

            yield return player.ActionAttack(player.Dir, player.Position);
            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            // Metal bodies take at most 1, as with any direct hit.
            if (Utils.IsMetalBody(target))
            {
                damage = Math.Min(1, damage);
            }
            sys.Msg.Damage(player, target, damage, true);
            sys.PlaySeDamage(target, false);
            yield return Proc.DirectDamage(player, target, damage, true, CauseType.ItemCrystal, sys);
        }
    }
}
