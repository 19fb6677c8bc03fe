/*
 * An enemy picks up and eats a bread item lying on its own tile.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame {
    public class ActEnemyTakeBread : ActEnemyBase {
        FieldItemContentModel _breadItem;
        
        public ActEnemyTakeBread(Enemy enemy, FieldItemContentModel breadItem) : base(enemy) {
            _breadItem = breadItem;
        }

        protected override IEnumerator Run(MainSystem sys) {
            // The bread must be on the actor's tile. It is removed from the floor before the enemy
            // eats it.
            Assert.IsTrue(_breadItem.Loc == Actor.Loc);

            sys.RemoveFieldItem(_breadItem);
            yield return Enemy.AwakeByEatingBread(_breadItem.Item, sys);
        }
    }
}
