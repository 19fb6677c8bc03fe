using System.Collections;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The squall at the end of a floor's action limit: its message is shown and the player is
    /// blown down to the next floor.
    /// </summary>
    public class ActPlayerFallDown : ActPlayerBase
    {
        private readonly BrateVo.DotRike.ActionLimitInfo _info;

        public ActPlayerFallDown(Player player, BrateVo.DotRike.ActionLimitInfo info)
            : base(player)
        {
            _info = info;
        }

        public override bool IsMoveNextFloorRequested
        {
            get { return true; }
        }

        public override int ConsumptionActCount
        {
            get { return 0; }
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            sys.Message(MessageManager.MessageSystem(_info.Message));
            yield return new WaitForSeconds(1.0f);
            sys.Play(SoundEffects.PlayerTrip);
            yield return Player.ActionTrip();
            Player.FreezeFalldownLast();
            Player.Visible = false;
            yield return new WaitForSeconds(0.5f);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // The squall comes from the turn count, so replaying the turns brings it back.
            return PlayerActRecord.Discard;
        }
    }
}
