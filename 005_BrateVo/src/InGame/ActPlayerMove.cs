/*
 * Update is driven by hand each frame and only raises _runFinished once the walk time has passed.
 * OnFinished reads Player.Loc before moving it, so the room left can be compared with the room
 * entered. _nextLoc is fixed in the constructor, but the start and end positions are read on the
 * first Update.
 */
using UnityEngine;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The player walks one tile over the walking duration, with the camera (and, in a passage,
    /// the spotlight) following; on arrival the location, lighting and room events are updated.
    /// </summary>
    public class ActPlayerMove : ActPlayerBase
    {
        private readonly Dir _dir;
        private readonly Loc _nextLoc;
        private readonly float _duration;
        private bool _isFirst = true;
        private float _elapsed;
        private Vector3 _srcPosition;
        private Vector3 _dstPosition;
        private float _positionZ;

        public ActPlayerMove(Player player, Dir dir, float duration)
            : base(player)
        {
            _dir = dir;
            _nextLoc = player.Loc.Forward(dir);
            _duration = duration;
        }

        public override bool IsManualUpdate()
        {
            return true;
        }

        public override void Update(MainSystem sys)
        {
            if (_isFirst)
            {
                _isFirst = false;
                _srcPosition = Player.Loc.ToPosition();
                _dstPosition = _nextLoc.ToPosition();
                _positionZ = GetMovingPositionZ(Player.Loc, _nextLoc);
                Player.PlayWalk(_dir);
            }

            // With the 0.2 s walking duration and frames of about 1/60 s, _elapsed reaches the
            // duration after about 12 frames.
            _elapsed += Time.deltaTime;
            Player.Position = Utils.Lerp(_srcPosition, _dstPosition, _elapsed / _duration, _positionZ);
            Player.SyncCameraPosition();
            // The spotlight moves if either end is a passage cell, so it stays on the player when
            // stepping into or out of a passage.
            if (sys.IsPassageCell(Player.Loc) || sys.IsPassageCell(_nextLoc))
            {
                sys.UpdatePassageSpotlightPosition(Player.Position);
            }
            if (_elapsed >= _duration)
            {
                _runFinished = true;
            }
        }

        public override void OnFinished(MainSystem sys)
        {
            var prevRoom = sys.FindRoom(Player.Loc);
            Player.UpdateLoc(_nextLoc);
            sys.UpdatePassageSpotlightPosition(Player.Position);
            sys.UpdateSpotlight(_nextLoc);
            sys.UpdateEnemyVisible();
            sys.UpdateMinimap();

            var room = sys.FindRoom(_nextLoc);
            // Room events fire only when the destination is a room other than the one left, so
            // steps inside a room or into a passage fire none.
            if (room != null && room != prevRoom)
            {
                sys.OnRoomEntering(room, _nextLoc, true);
                sys.OnRoomEntered(room, _nextLoc, true);
            }
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.Move, _dir, 0, 0);
        }
    }
}
