/*
 * Base for passive enemy acts, which report a ConsumptionActCount of zero.
 */
using UnityEngine;

namespace InGame {
    public abstract class ActEnemyPassiveBase : ActEnemyBase {
        protected ActEnemyPassiveBase(Enemy enemy) : base(enemy) {
        }

        public override int ConsumptionActCount {
            get {
                return 0;
            }
        }
    }
}
