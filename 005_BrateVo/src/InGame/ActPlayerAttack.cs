/*
 * A player's melee attack on one enemy, carried out by the shared direct-attack routine.
 */
using UnityEngine;
using System.Collections;
using BrateVo.DotRike;

namespace InGame {
    public class ActPlayerAttack : ActPlayerBase {
        Enemy _target;

        public ActPlayerAttack(Player player, Enemy target) : base(player) {
            Assert.IsNotNull(target);
            _target = target;
        }

        /// <summary>
        /// A target already at zero or negative HP makes the act invalid before the base checks
        /// run.
        /// </summary>
        public override bool IsInvalid() {
            if (_target.Hp <= 0) {
                return true;
            }
            return base.IsInvalid();
        }

        protected override IEnumerator Run(MainSystem sys) {
            return ProcPlayerDirectAttack.Run(Player, _target, sys);
        }

        /// <summary>
        /// Stored as an Attack record with the player's current facing and both numeric fields set
        /// to 0.
        /// </summary>
        public override PlayerActRecord ToPlayerActRecord() {
            return new PlayerActRecord(PlayerActType.Attack, Player.Dir, 0, 0);
        }
    }
}
