/*
 * Moves a non-attacking enemy two tiles in one act, costing two actions. The act is updated frame
 * by frame by its owner rather than run as a coroutine. The first half of the duration lerps from
 * the start tile to the middle tile, and the second half lerps from there to the end tile. Facing
 * and visibility are refreshed at each leg's start. The logical location changes only in
 * OnFinished. A non-boss whose whole path allows skipping finishes on the first update without
 * animating.
 */
using UnityEngine;
using BrateVo.DotRike;

namespace InGame {
    public class ActEnemyDoubleMove : ActEnemyBase {
        bool _isFirst = true;
        Loc _oneLoc;
        Loc _twoLoc;
        Loc _playerNextLoc;
        float _elapsed;
        float _duration;
        float _durationHalf;
        Vector3 _srcPosition;
        Vector3 _medPosition;
        Vector3 _dstPosition;
        float _onePositionZ;
        float _twoPositionZ;
        bool _isTwoFirst = true;

        public ActEnemyDoubleMove(Enemy enemy, Loc oneLoc, Loc twoLoc, Loc playerNextLoc, float duration)
            : base(enemy) {
            // Both steps must be single neighboring moves: start to one, and one to two.
            Assert.IsTrue(enemy.Loc.IsNeighbor(oneLoc));
            Assert.IsTrue (oneLoc.IsNeighbor (twoLoc));

            _oneLoc = oneLoc;
            _twoLoc = twoLoc;
            _playerNextLoc = playerNextLoc;
            _duration = duration;
            _durationHalf = duration / 2f;

            _srcPosition = enemy.Loc.ToPosition();
            _medPosition = _oneLoc.ToPosition();
            _dstPosition = _twoLoc.ToPosition();

            // Each leg has its own Z, computed from that leg's start and end tiles.
            _onePositionZ = GetMovingPositionZ(enemy.Loc, _oneLoc);
            _twoPositionZ = GetMovingPositionZ(_oneLoc, _twoLoc);
        }

        /// <summary>
        /// アクションを消費する
        /// </summary>
        public override int ConsumptionActCount {
            get {
                return 2;
            }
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
        /// EnemyActsで管理する
        /// </summary>
        public override bool IsManualUpdate() {
            return true;
        }
         
        public override void OnFinished(MainSystem sys) {
            // The logical location jumps straight to the final tile; the middle tile is never
            // recorded as the enemy's location.
            Actor.UpdateLoc(_twoLoc);
        }

        /// <summary>
        /// Bosses never skip. Other enemies skip only when both legs are skippable for the player's
        /// next location.
        /// </summary>
        bool CanSkipMoveAnimation(MainSystem sys) {
            if (Enemy.IsBoss) {
                return false;
            }

            if (sys.CanSkipEnemyMoveAnimation(Actor.Loc, _oneLoc, _playerNextLoc)
                &&  sys.CanSkipEnemyMoveAnimation(_oneLoc, _twoLoc, _playerNextLoc)) {
                return true;
            }
            
            return false;
        }

        public override void Update(MainSystem sys) {
            if (_isFirst) {
                _isFirst = false; 
                Actor.PlayWalk(Actor.Loc.Toward (_oneLoc));
                // On a skip the enemy faces the second leg's direction and ends at once. Its
                // screen position is left unchanged here.
                if (CanSkipMoveAnimation(sys)) {
                    Actor.PlayWalk(_oneLoc.Toward (_twoLoc));
                    _runFinished = true;
                    return;
                }
                Actor.Visible = sys.IsVisibleFromPlayer(_oneLoc, _playerNextLoc);
            }

            // With a duration of 0.4, half is 0.2. At 0.1 elapsed, t1 = 0.5, so the enemy is
            // midway to the first tile. At 0.3, t2 = 0.5 on the second leg.
            _elapsed += Time.deltaTime;
            if (_elapsed < _durationHalf) {
                var t1 = _elapsed / _durationHalf;
                Actor.Position = Utils.Lerp(_srcPosition, _medPosition, t1, _onePositionZ);

            } else {
                if (_isTwoFirst) {
                    _isTwoFirst = false;
                    Actor.PlayWalk (_oneLoc.Toward (_twoLoc));					
                    Actor.Visible = sys.IsVisibleFromPlayer(_twoLoc, _playerNextLoc);
                }

                var t2 = (_elapsed - _durationHalf) / _durationHalf;
                Actor.Position = Utils.Lerp(_medPosition, _dstPosition, t2, _twoPositionZ);
                // The final frame can give t2 above 1, so the position is snapped to the
                // destination exactly.
                if (_elapsed >= _duration) {
                    _runFinished = true;
                    Actor.Position = _dstPosition;
                }
            }
        }
    }
}
