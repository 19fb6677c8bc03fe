using UnityEngine;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// An enemy walks one tile over the walking duration; the logical location moves when the act
    /// finishes, also when the animation is skipped.
    /// </summary>
    public class ActEnemyMove : ActEnemyBase
    {
        private bool _isFirst = true;
        private Loc _playerNextLoc;
        private float _elapsed;
        private float _duration;
        private Vector3 _srcPosition;
        private Vector3 _dstPosition;
        private float _positionZ;

        public ActEnemyMove(Enemy enemy, Loc nextLoc, Loc playerNextLoc)
            : base(enemy)
        {
            NextLoc = nextLoc;
            _playerNextLoc = playerNextLoc;
            _duration = Config.WalkingDuration;
            _srcPosition = enemy.Loc.ToPosition();
            _dstPosition = nextLoc.ToPosition();
            _positionZ = GetMovingPositionZ(enemy.Loc, nextLoc);
        }

        /// <summary> 移動先 </summary>
        public Loc NextLoc { get; private set; }

        public override bool ShouldSaveInterruptionData
        {
            get { return false; }
        }

        public override bool IsManualUpdate()
        {
            return true;
        }

        public override void OnFinished(MainSystem sys)
        {
            Actor.UpdateLoc(NextLoc);
        }

        public override void Update(MainSystem sys)
        {
            if (_isFirst)
            {
                _isFirst = false;
                Actor.PlayWalk(Actor.Loc.Toward(NextLoc));
                // Bosses always walk in view; others skip a move the player cannot see.
                if (!Enemy.IsBoss && sys.CanSkipEnemyMoveAnimation(Actor.Loc, NextLoc, _playerNextLoc))
                {
                    _runFinished = true;
                    return;
                }
                Actor.Visible = sys.IsVisibleFromPlayer(NextLoc, _playerNextLoc);
            }

            _elapsed += Time.deltaTime;
            Actor.Position = Utils.Lerp(_srcPosition, _dstPosition, _elapsed / _duration, _positionZ);
            if (_elapsed >= _duration)
            {
                Actor.Position = _dstPosition;
                _runFinished = true;
            }
        }
    }
}
