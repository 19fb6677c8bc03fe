/*
 * Deals a fixed amount of lingering poison damage to an enemy, announced with a sound and a
 * message.
 */
using UnityEngine;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {
    /// <summary>
    /// 持続ダメージ現象
    /// </summary>
    public class ActEnemyPersistentPoison : ActEnemyBase {
        int _damage;
        bool _isKeep;

        public ActEnemyPersistentPoison(Enemy enemy, int damage) : base(enemy) {
            _damage = damage;
            _isKeep = true;
        }

        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }

        protected override IEnumerator Run(MainSystem sys) {
            var cause = new DamageCause(CauseType.Poison, string.Empty);
            sys.Play(SoundEffects.EffectPersistentPoisonDamage);
            sys.Msg.PersistentPoison(Enemy, _damage);

            // Damage at least equal to current HP goes through the special-damage path: with 3 HP
            // left, 3 damage takes this branch. Smaller damage shows a popup, wakes the enemy from
            // either sleep, and then reduces HP.
            if (_damage >= Enemy.Hp) {
                yield return Proc.DamageSpecial(Enemy, _damage, cause, sys);
            } else {
                sys.StartCoroutine(EffectAnim.PopupDamageValue(Enemy, _damage, false, sys));
                Enemy.RemoveStatus(StatusType.Sleep);
                Enemy.RemoveStatus(StatusType.DeepSleep);
                Enemy.DamageHp(_damage, cause, sys.Random);
            }
            // Cleared after the damage, so the act is kept alive through it even if the enemy
            // dies.
            _isKeep = false;
        }
    }
}
