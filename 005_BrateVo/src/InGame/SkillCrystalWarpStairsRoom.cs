using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Crystal: warps the user to a free tile of the room that holds the stairs.
    /// </summary>
    public class SkillCrystalWarpStairsRoom : SkillBase
    {
        public SkillCrystalWarpStairsRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            var stairsRoom = sys.FindRoom(sys.Floor.StairsLoc);
            var locs = stairsRoom == null
                ? Stubs.Empty<Loc>()
                : stairsRoom.RoomCellLocs.Where(e => e != player.Loc && sys.CanPlaceCharacter(e, true)).ToArray();
            // Stairs outside a room, or a room with no free tile, leave the user where it is.
            if (locs.Length == 0)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            var prevRoom = sys.FindRoom(player.Loc);
            var loc = locs.Choose(sys.Random);
            sys.Play(SoundEffects.EffectReplacement);
            player.UpdateLoc(loc);
            player.SyncCameraPosition();
            sys.UpdateSpotlight(loc);
            sys.UpdateEnemyVisible();
            if (stairsRoom != prevRoom)
            {
                sys.OnRoomEntering(stairsRoom, loc, false);
                sys.OnRoomEntered(stairsRoom, loc, false);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
