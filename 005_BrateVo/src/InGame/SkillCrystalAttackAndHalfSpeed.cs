/*
 * Player attack on the enemy in front that may slow it. If the enemy is in reach, the normal
 * direct attack runs; otherwise the player swings at air. A hit that lowered Hp without killing a
 * target not yet slowed then gets a Value2 chance check to apply HalfSpeed built from Value1.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 攻撃し、ダメージを与えると確率で鈍足にするスキル
    /// </summary>
    public class SkillCrystalAttackAndHalfSpeed : SkillBase
    {
        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            var target = sys.FindEnemy(sender.Front());
            if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
            {
                var oldHp = target.Hp;
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
                // Hp is compared with its value before the attack, so a miss or a zero-damage hit
                // never slows. The chance check comes last and is asked only after the other three
                // conditions pass.
                if (0 < target.Hp &&
                    target.Hp != oldHp &&
                    !target.IsStatus(StatusType.HalfSpeed) &&
                    sys.IsFire(this.Value2))
                {
                    var statusSkill = new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, new[] { this.Value1 }), Owner);
                    yield return statusSkill.Use(target, sys);
                }
            }
            else
            {
                yield return ProcPlayerSwing.Run(player, sys);
            }
        }

        public SkillCrystalAttackAndHalfSpeed(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }
    }
}
