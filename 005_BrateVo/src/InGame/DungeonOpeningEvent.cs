/*
 * Scripts the opening sequence: a fairy NPC walks up to the player, two dramas play around an
 * eating action, and the fairy steps onto the player's tile. The player and a cancellation token
 * are captured at construction. RunEventAsync hands the iterator to MainSystem.OpeningAsync with
 * that token. When the task ends cancelled, it puts the player back in a downward walk pose.
 */
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using System;

using UnityEngine;
using GeneratedCommon.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

using System.Linq;
using System.Collections.Generic;

namespace InGame
{
    public class DungeonOpeningEvent
    {
        Player _player;
        CancellationToken _ct;

        public DungeonOpeningEvent(Player player, CancellationToken ct)
        {
            _player = player;
            _ct = ct;
        }

        /// <summary>
        /// Builds an NPC with an empty name at Loc.Zero, using the first enemy master entry and the
        /// dungeon setting master as its data. Callers set its Loc afterwards.
        /// </summary>
        CharacterBase CreateNpc(int imageId, MainSystem sys)
        {
            var enemyMaster = sys.Masters.Enemys.First();
            return NpcFactory.Create(imageId, string.Empty, Loc.Zero, enemyMaster, sys.Masters.DungeonSettingMaster);
        }

        CharacterBase CreateBlueFairy(MainSystem sys)
        {
            return CreateNpc(1, sys);

        }

        CharacterBase CreatePinkFairy(MainSystem sys)
        {
            return CreateNpc(0, sys);

        }

        CharacterBase CreateQueen(MainSystem sys)
        {
            return CreateNpc(2, sys);

        }

        CharacterBase CreateWitch(MainSystem sys)
        {
            return CreateNpc(3, sys);
        }

        /// <summary>
        /// Converts seconds to whole milliseconds by truncation, so 0.3 gives a 300 ms delay, which
        /// ends early if ct is cancelled.
        /// </summary>
        IEnumerator Wait(float seconds, CancellationToken ct)
        {
            yield return Task.Delay(new TimeSpan(0,0,0,0, (int)(seconds*1000)),ct);
        }

        IEnumerator MoveBy(CharacterBase target, Loc delta, CancellationToken ct)
        {
            return CAction.MoveCharacterWithSyncCamera(target, target.Loc, target.Loc + delta, ct);
            
        }

        public Task RunEventAsync(MainSystem sys)
        {
            return sys.OpeningAsync(ct => RunEventIterator(sys, ct), _ct)
                .Then(t=> {
                    if(t.IsCanceled)
                    {
                        _player.UpdateDir(Dir.Down);
                        _player.PlayWalk();
                    }
                });
        }

        IEnumerator RunEventIterator(MainSystem sys, CancellationToken ct)
        {
            using (var blue = CreateBlueFairy(sys))
            {

                yield return Wait(2f, ct);
                // The fairy starts at offset (-5, 0) from the player. Its two moves add (4, 0) and
                // then (1, 0), ending on the tile the player held when the fairy was placed.
                blue.UpdateLoc(_player.Loc + new Loc(-5, 0));
                yield return MoveBy(blue, new Loc(4, 0), ct);
                yield return Wait(1f, ct);
                yield return sys.PlayOpeningDrama(20, ct);

                yield return Wait(1f, ct);

                sys.Play(SoundEffects.PlayerEating);
                yield return _player.ActionEat(Dir.Right);
                yield return Wait(1f, ct);

                _player.UpdateDir(Dir.Down);
                _player.PlayWalk();
                yield return sys.PlayOpeningDrama(21, ct);

                // The last move puts the fairy on that same tile, so its z is set 0.1 from the
                // player's to fix their drawing order.
                var posZ = _player.PositionZ;
                blue.SetPositionZ(posZ + 0.1f);
                // 少し間をおいて前進（テレパシー開始風に）

                yield return Wait(0.3f, ct);

                yield return MoveBy(blue, new Loc(1, 0), ct);
                yield return Wait(1f, ct);

            }
        }
    }

}
