/*
 * Splits an enemy into a clone as a passive act. The clone's master id is chosen by the enemy's
 * strategy type. A quad-division boss picks randomly among its rest values, a teleport-mitosis
 * enemy copies itself, and the bull types use StrategyValue2. No clone is made when no id results.
 */
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame {
    public class ActEnemyPassiveDivision : ActEnemyPassiveBase {
        Loc _divisionDestinationLoc;

        public ActEnemyPassiveDivision(Enemy enemy, Loc divisionDestinationLoc) : base(enemy) {
            _divisionDestinationLoc = divisionDestinationLoc;
        }

        /// <summary>
        /// Picks one id from the rest values, treated as empty if null. The id is kept only if an
        /// enemy master exists for it, so an empty list or an unknown id yields null.
        /// </summary>
        int? CalcQuadSlimeCloneEnemyMasterId(MasterGetter masterGetter, RandomBase random) {
            var ids = Enemy.StrategyRestValues.EmptyIfNull().ToArray();
            var id = Utils.ChooseWithCandidates(ids, random);
            if (id.HasValue) {
                var em = masterGetter.FindEnemyMaster(id.Value);
                if (em != null) {
                    return em.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Strategy types not listed return null, and no division happens for them.
        /// </summary>
        int? CalcCloneEnemyMasterId(MasterGetter masterGetter, RandomBase random) {
            switch (Enemy.StrategyType) {
            case StrategyType.EnemyQuaDivision:		// クローダは同じ
            case StrategyType.BossMove2:			// クローダは同じ
                return CalcQuadSlimeCloneEnemyMasterId(masterGetter, random);
            case StrategyType.EnemyMitosisTeleport:	// たかしは同じ
                return Enemy.Id;
            case StrategyType.BullMitosisTeleport: 	// 増えマッスル
            case StrategyType.BullMitosisTeleport2:	// 増えマッスルヤバイ
                return Enemy.StrategyValue2;
            default:
                return null;
            }
        }

        protected override IEnumerator Run(MainSystem sys) {
            var cloneEnemyMasterId = CalcCloneEnemyMasterId(sys.MasterGetter, sys.Random);
            if (cloneEnemyMasterId.HasValue) {
                // Clones from the two bull strategy types do not act immediately; every other
                // clone does.
                var isActImmediately = !(
                    Enemy.StrategyType == StrategyType.BullMitosisTeleport
                    || Enemy.StrategyType == StrategyType.BullMitosisTeleport2
                );
                yield return sys.DivideEnemy(Enemy, cloneEnemyMasterId.Value, _divisionDestinationLoc, isActImmediately);
            }
        }
    }
}
