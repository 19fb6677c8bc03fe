/*
 * An enemy act that does nothing except, if given a direction, turning to face it.
 */
using System.Collections;
using System;
using BrateVo.DotRike;

namespace InGame {
    /// <summary>
    /// 何もしない
    /// </summary>
    public class ActEnemyStay : ActEnemyBase {
        System.Nullable<Dir> _dir;

        public ActEnemyStay(Enemy enemy, System.Nullable<Dir> dir = null) : base(enemy) {
            _dir = dir;
        }

        /// <summary>
        /// 中断時にActList保存可能記録する
        /// </summary>
        /// <value><c>true</c> if should save interruption data; otherwise, <c>false</c>.</value>
        public override bool ShouldSaveInterruptionData {
            get {
                return false;
            }
        }

        /// <summary>
        /// Without a direction the coroutine ends at once and changes nothing; with one the enemy
        /// turns and replays its walk pose.
        /// </summary>
        protected override IEnumerator Run(MainSystem sys) {
            if (_dir.HasValue) {
                Enemy.UpdateDir(_dir.Value);
                Enemy.PlayWalk();
            }
            yield break;
        }
    }
}
