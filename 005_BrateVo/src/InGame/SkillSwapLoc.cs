/*
 * Swaps the player's position with the hit target. Hit checks in order: a self-hit shows a
 * message, a successful GuardSwap draw shows the resist popup, and a non-player user ends
 * silently. Otherwise, quad targets go to SwapQuad and all others to Swap. Swap exchanges the
 * locations partway through the replacement effect, then refreshes the spotlight, enemy visibility
 * and room events for the player's new tile.
 */
#region

using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public partial class SkillSwapLoc : SkillBase
    {
        public SkillSwapLoc(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Returns (row gap, column gap) from the player to a quad enemy, each minimised separately
        /// over the locations from Quad(). A player at row 5, column 3, against cells in rows 7 to
        /// 8 and columns 3 to 4, gives (2, 0).
        /// </summary>
        private Tuple<int, int> DistanceQuad(CharacterBase player, CharacterBase quadEnemy)
        {
            var playerLoc = player.Loc;
            var minVertical = int.MaxValue;
            var minHorizontal = int.MaxValue;
            foreach (var loc in quadEnemy.Loc.Quad())
            {
                minVertical = Math.Min(minVertical, Math.Abs(playerLoc.Row - loc.Row));
                minHorizontal = Math.Min(minHorizontal, Math.Abs(playerLoc.Col - loc.Col));
            }

            return Tuple.Create(minVertical, minHorizontal);
        }

        private IEnumerator Swap(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender is Player && !target.IsQuad);

            using (var effect1 = new WarpEffect(sender)) using (var effect2 = new WarpEffect(target))
            {
                effect1.Play();
                effect2.Play();
                sys.Play(ResourceModel.SoundEffects.EffectReplacement);
                // The locations change after 30 frames of the effect, so the characters swap
                // places while the rings are still playing.
                yield return effect1.WaitAnimation(30);

                var senderLoc = sender.Loc;
                var targetLoc = target.Loc;

                // 位置を交換する
                sender.UpdateLoc(targetLoc);
                target.UpdateLoc(senderLoc);

                // senderLoc is the player's old tile, so this lookup finds the room being left.
                var prevRoom = sys.FindRoom(senderLoc);
                var player = sender;
                sys.UpdateSpotlight(player.Loc);
                sys.UpdateEnemyVisible();

                var room = sys.FindRoom(player.Loc);
                // The entering and then entered events fire only when the new tile lies in a room
                // different from the old one. A tile with no room fires neither.
                if (room != null && room != prevRoom)
                {
                    sys.OnRoomEntering(room, player.Loc, false);
                    sys.OnRoomEntered(room, player.Loc, false);
                }

                // The default of -1 waits for the rest of the animation before the effects are
                // disposed.
                yield return effect1.WaitAnimation();
            }
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);

            if (sender == target)
            {
                yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
                yield break;
            }

            if (target.Guard(AbilityType.GuardSwap, sys.Random))
            {
                yield return EffectPopupResist(target, sys, true);
                yield break;
            }

            // This check is reached only after the self-hit and guard checks, so a non-player user
            // can still trigger the resist popup.
            if (!(sender is Player))
            {
                yield break; // player only
            }

            if (target.IsQuad)
            {
                yield return SwapQuad(sender, target, sys);
            }
            else
            {
                yield return Swap(sender, target, sys);
            }
        }

        /// <summary>
        /// Uses the same two-ring layout as the HP swap's effect, but built from replacement
        /// effects; SetPosition is public here.
        /// </summary>
        class WarpEffect : System.IDisposable
        {
            private const int AnimationNoRingBack = 0;
            private const int AnimationNoRingFront = 1;
            SSEffectObject _front;
            SSEffectObject _back;

            public WarpEffect(CharacterBase character)
            {
                _front = SSEffect.GetReplacement(character.ActualPosition);
                _back = SSEffect.GetReplacement(character.ActualPosition);
                SetPosition(character);
            }

            public void Dispose()
            {
                _front.Dispose();
                _back.Dispose();
            }

            public void Play()
            {
                _front.Play(AnimationNoRingFront);
                _back.Play(AnimationNoRingBack);
            }

            public void SetPosition(CharacterBase character)
            {
                _front.SetPositionXY(character.ActualPosition);
                _back.SetPositionXY(character.ActualPosition);

                _front.SetPositionZ(character.Loc.ToPosition().z);
                _back.SetPositionZ((character.Loc + new Loc(-1, 0)).ToPosition().z);
            }

            public IEnumerator WaitAnimation(int frameCount = -1)
            {
                return _front.WaitAnimation(frameCount);
            }
        }
    }
}
