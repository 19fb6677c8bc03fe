using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: the player rushes up to Value1 tiles straight ahead, stops before the first
    /// character on its way and makes a direct attack on it if it is an enemy.
    /// </summary>
    public class SkillCrystalThrust : SkillBase
    {
        public SkillCrystalThrust(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            var findResult = sys.FindFrontCharacter(player.Loc, player.Dir, Value1);
            // On a free way the rush ends at its full length, otherwise one tile short of the
            // blocker.
            var dstLoc = findResult.Type == FindFrontResultType.Nothing ? findResult.DestinationLoc : findResult.PrevDestinationLoc;
            if (dstLoc != player.Loc)
            {
                var prevRoom = sys.FindRoom(player.Loc);
                yield return CAction.MoveCharacterWithSyncCamera(player, player.Loc, dstLoc);
                player.UpdateLoc(dstLoc);
                sys.UpdateSpotlight(dstLoc);
                sys.UpdateEnemyVisible();

                var room = sys.FindRoom(dstLoc);
                // Room enter events fire only when the rush ends in another room.
                if (room != null && room != prevRoom)
                {
                    sys.OnRoomEntering(room, dstLoc, false);
                    sys.OnRoomEntered(room, dstLoc, false);
                }
            }

            var target = findResult.Target as Enemy;
            if (target != null)
            {
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            }
        }
    }
}
