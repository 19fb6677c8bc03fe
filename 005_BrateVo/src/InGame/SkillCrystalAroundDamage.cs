/*
 * Hits every enemy next to the user with its own gravity ball, using the metal-body defense-break
 * damage attribute. Use collects the neighbours, orders them and rolls one damage per enemy. It
 * then runs all the balls in parallel and waits until the message queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// 周囲に攻撃を行うスキル
    /// </summary>
    public class SkillCrystalAroundDamage : SkillBase
    {
        protected override SkillDamageAttribute DamageAttributes
        {
            get { return SkillDamageAttribute.MetalBodyDefenseBreak; }
        }
        
        private IEnumerator WaitGravityBall(SSEffectObject effect)
        {
            yield return effect.WaitAnimation();
            effect.SetAlpha(0);
        }
        
        private IEnumerator DamageInternal(CharacterBase sender, Enemy targetEnemy, int damage, MainSystem sys)
        {
            using (var effect = SSEffect.GetGravityBall(targetEnemy.ActualPosition))
            {
                effect.SetScale(0.6f);
                effect.Play(-1);
                sys.Play(SoundEffects.EnemyGravityAttack);
                yield return effect.WaitAnimation(50);
                yield return sys.Parallel(DamageFixed(targetEnemy, damage, sender, sys),
                    WaitGravityBall(effect));
            }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var enemies = sys.CollectNeighborEnemies(sender.Loc);
            // With no neighbours the skill ends at once, with no sound or messages.
            if (enemies.Length == 0) yield break;

            // Rows ascending, and within a row columns descending: (1,2), (0,3), (1,5) become
            // (0,3), (1,5), (1,2). This order fixes which random roll each enemy gets.
            System.Array.Sort(enemies, (a, b) =>
                (a.Row == b.Row) ? -a.Col.CompareTo(b.Col) : a.Row.CompareTo(b.Row));

            List<IEnumerator> routines = new List<IEnumerator>();
            for (int i = 0; i < enemies.Length; ++i)
            {
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                routines.Add(DamageInternal(sender, enemies[i], damage, sys));
            }

            yield return sys.Parallel(routines.ToArray());
            
            // Keeps the skill running until every damage message has been shown.
            while(sys.Msg.HasNextMessage)
                yield return null;
        }

        public SkillCrystalAroundDamage(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }
}
