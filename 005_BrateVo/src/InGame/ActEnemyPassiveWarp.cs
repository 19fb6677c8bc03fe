/*
 * A passive enemy act whose run is the warp coroutine the system returns for this enemy.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame {
    public class ActEnemyPassiveWarp : ActEnemyPassiveBase {
        public ActEnemyPassiveWarp(Enemy enemy) : base(enemy) {
        }

        protected override IEnumerator Run(MainSystem sys) {
            return sys.Warp(Enemy);
        }
    }
}
