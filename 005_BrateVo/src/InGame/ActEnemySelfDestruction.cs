/*
 * Makes an enemy explode, either one whose strategy is Bakuhatu or one with the SelfDestruction
 * status. The blast routine gets the enemy's location, the enemies caught in the blast and those
 * hit by a secondary blast. It also gets three damage kinds: death for the sender, the type given
 * at construction for the player, and death for the other enemies.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame {
    public class ActEnemySelfDestruction : ActEnemyBase {
        /// <summary>
        /// Both enemy lists are chosen by the caller and passed to the blast routine as given.
        /// </summary>
        Enemy[] _involvedEnemies;
        Enemy[] _secondaryBlastEnemies;

        bool _isKeep;
        

        public ActEnemySelfDestruction(Enemy enemy, Enemy[] involvedEnemies, Enemy[] secondaryBlastEnemies, BlastDamageType playerInvolvedDamageType)
        : base(enemy) {
            Assert.IsTrue(enemy.StrategyType == StrategyType.Bakuhatu || enemy.IsStatus(StatusType.SelfDestruction));
            _isKeep = true;
            _involvedEnemies = involvedEnemies;
            _secondaryBlastEnemies = secondaryBlastEnemies;
            PlayerInvolvedDamage = new BlastDamage(playerInvolvedDamageType);
        }

        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }

        /// <summary>
        /// A new Death-type value is built on every read; the enemy damage below works the same
        /// way.
        /// </summary>
        BlastDamage SenderBlastDamage {
            get {
                return new BlastDamage(BlastDamageType.Death);
            }
        }

        /// <summary>
        /// Set once in the constructor from playerInvolvedDamageType.
        /// </summary>
        BlastDamage PlayerInvolvedDamage { get; set; }

        BlastDamage EnemyInvolvedDamage {
            get {
                return new BlastDamage(BlastDamageType.Death);
            }
        }
        

        protected override IEnumerator Run(MainSystem sys) {
            // The status is removed before the blast, so it is not still set afterward.
            if (Enemy.IsStatus(StatusType.SelfDestruction)) {
                Enemy.RemoveStatus(StatusType.SelfDestruction);
            }

            yield return ProcBlast.Execute(Enemy,
                                           Enemy.Loc,
                                           _involvedEnemies,
                                           _secondaryBlastEnemies,
                                           new DamageCause(CauseType.Enemy, Enemy.Name),
                                           SenderBlastDamage,
                                           PlayerInvolvedDamage,
                                           EnemyInvolvedDamage,
                                           sys);

            // Cleared after the blast, which may kill the sender, so the act lasts through it.
            _isKeep = false;
        }
    }
}
