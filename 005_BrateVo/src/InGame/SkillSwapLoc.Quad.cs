#region

using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;

#endregion

namespace InGame
{
    public partial class SkillSwapLoc
    {
        /// <summary>
        /// Swaps the player with a four-tile enemy. On each axis where the player is beside the
        /// enemy's two tiles, the enemy takes the player's side and the player the far tile of the
        /// enemy's old span; where the player is within the span nothing moves on that axis. When
        /// the new tiles are blocked, nothing happens.
        /// </summary>
        private IEnumerator SwapQuad(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender is Player && target.IsQuad);

            var gaps = DistanceQuad(sender, target);
            var row = SwapAxis(sender.Loc.Row, target.Loc.Row, gaps.Item1);
            var col = SwapAxis(sender.Loc.Col, target.Loc.Col, gaps.Item2);
            var playerLoc = new Loc(row.Item2, col.Item2);
            var enemyLoc = new Loc(row.Item1, col.Item1);
            var isBlocked = enemyLoc.Quad().Any(e => e != sender.Loc && !target.IsOccupy(e) && !sys.CanPlaceCharacter(e, true))
                || !target.IsOccupy(playerLoc) && !sys.CanPlaceCharacter(playerLoc, true);
            if (isBlocked)
            {
                yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
                yield break;
            }

            using (var effect1 = new WarpEffect(sender)) using (var effect2 = new WarpEffect(target))
            {
                effect1.Play();
                effect2.Play();
                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectReplacement);
                yield return effect1.WaitAnimation(30);

                var prevRoom = sys.FindRoom(sender.Loc);
                target.UpdateLoc(enemyLoc);
                sender.UpdateLoc(playerLoc);
                sys.UpdateSpotlight(sender.Loc);
                sys.UpdateEnemyVisible();

                var room = sys.FindRoom(sender.Loc);
                if (room != null && room != prevRoom)
                {
                    sys.OnRoomEntering(room, sender.Loc, false);
                    sys.OnRoomEntered(room, sender.Loc, false);
                }

                yield return effect1.WaitAnimation();
            }
        }

        /// <summary>
        /// One axis of SwapQuad: the enemy's new anchor and the player's new coordinate, from the
        /// player's coordinate, the anchor (the first of the enemy's two) and the gap between them.
        /// </summary>
        private static Tuple<int, int> SwapAxis(int player, int anchor, int gap)
        {
            if (gap == 0)
                return Tuple.Create(anchor, player);
            return player < anchor ? Tuple.Create(player, anchor + 1) : Tuple.Create(player - 1, anchor);
        }
    }
}
