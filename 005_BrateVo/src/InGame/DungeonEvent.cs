/*
 * Coroutines for scripted dungeon sequences: camera pans toward characters or points, a boss
 * encounter sweep around the floor, and a witch appearance that walks the player next to the
 * stairs. Every camera helper keeps the camera's current z and changes only x and y, writing
 * Camera.main's position on each step of a CAction ease or lerp. The witch event finds its route
 * with a breadth-first search over the floor grid, then moves the player one tile per step. Both
 * events end by returning the camera to where it started and calling ShowUi.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public static class DungeonEvent
    {
        /// <summary>
        /// Aims at the character's actual position raised by the shared camera Y offset, then hands
        /// off to the point overload.
        /// </summary>
        public static IEnumerator FocusCamera(CharacterBase target, float time)
        {
            var cameraOffset = new Vector3(0f, Utils.GetCameraOffsetY());
            yield return FocusCamera(target.ActualPosition + cameraOffset, time);
        }

        /// <summary>
        /// Eases with OutQuad, so the pan slows toward the end. The target's z is ignored in favour
        /// of the camera's own z.
        /// </summary>
        public static IEnumerator FocusCamera(Vector3 target, float time)
        {
            var src = Camera.main.transform.position;
            var dst = new Vector3(target.x, target.y, src.z);
            yield return CAction.Ease(EaseType.OutQuad, time, src, dst, pos => Camera.main.transform.position = pos);
        }

        /// <summary>
        /// Linear counterpart of FocusCamera, used for the boss sweep so that each leg moves at a
        /// constant rate.
        /// </summary>
        static IEnumerator MoveCamera(Vector3 target, float time)
        {
            var src = Camera.main.transform.position;
            var dst = new Vector3(target.x, target.y, src.z);
            yield return CAction.Lerp(time, src, dst, pos => Camera.main.transform.position = pos);
        }

        public static IEnumerator MoveCamera(CharacterBase target, float duration)
        {
            var cameraOffset = new Vector3(0f, Utils.GetCameraOffsetY());
            yield return MoveCamera(target.ActualPosition + cameraOffset, duration);
        }

        /// <summary>
        /// Sweeps the camera over the floor, pans onto the boss or bosses, optionally plays the
        /// encounter drama, and then pans back. The caller supplies the drama player as a function
        /// from drama id to coroutine.
        /// </summary>
        public static IEnumerator EncounterBoss(Enemy bossEnemy, Func<int, IEnumerator> playEncounterBossDrama, MainSystem sys)
        {
            Assert.IsTrue(bossEnemy.IsBoss);

            var player = sys.Player;
            var floor = sys.Floor;
            var originalCameraPosition = Camera.main.transform.position;

            // Duration grows with distance at 500 position units per second, so a 1000-unit leg
            // takes 2 seconds.
            Func<Loc, Loc, float> calcDuration = (fm, to) =>
            {
                var p0 = fm.ToPosition();
                var p1 = to.ToPosition();
                var distance = Vector2.Distance(new Vector2(p0.x, p0.y), new Vector2(p1.x, p1.y));
                return distance / 500f;
            };

            var rows = floor.Rows;
            var cols = floor.Cols;
            // A closed loop of four waypoints inset from the floor edges, ending where it began.
            // On a short floor, rows - 16 falls below 14, so the lower pair clamps to 14 and
            // equals the upper pair. With 20 rows, for example, the third point equals the second.
            var points = new[]
            {
                new Loc(14, 6               ),
                new Loc(14, cols - 6 - 1    ),
                new Loc(Math.Max(14, rows - 16), cols - 6 - 1),
                new Loc(Math.Max(14, rows - 16), 6      ),
                new Loc(14, 6               ),
            };

            yield return new WaitForSeconds(0.7f);

            // The first leg starts from the player's tile, so its length depends on where the
            // player stands.
            yield return MoveCamera(points[0].ToPosition(), calcDuration(player.Loc, points[0]));
            yield return new WaitForSeconds(0.4f);

            var prev = points[0];
            for (int i = 1; i < points.Length; ++i)
            {
                // Skips zero-length legs such as the clamped duplicate point, so no empty pan or
                // extra pause is added.
                if (points[i - 1] == points[i]) continue;

                var duration = calcDuration(prev, points[i]);
                yield return MoveCamera(points[i].ToPosition(), duration);
                yield return new WaitForSeconds(0.3f);

                prev = points[i];
            }

            // In boss rush dungeons the camera neither focuses on bosses nor plays the drama; it
            // only sweeps and then returns.
            if (!sys.IsBossRushDungeon)
            {
                // With several bosses, the camera aims at the mean of the player's position and
                // every boss position. For example, a player at (0,0) with bosses at (300,0) and
                // (0,300) gives (100,100).
                if (sys.CountEnemies(e => e.IsBoss) > 1)
                {
                    var pos = player.ActualPosition;

                    var bosses = sys.GetEnemies().Where(e => e.IsBoss).ToArray();
                    foreach (var boss in bosses)
                    {
                        pos.x += boss.ActualPosition.x;
                        pos.y += boss.ActualPosition.y;
                    }

                    // The divisor counts the player as one of the averaged points.
                    pos.x /= bosses.Length + 1;
                    pos.y /= bosses.Length + 1;

                    yield return DungeonEvent.FocusCamera(pos, 1.1f);
                }
                else
                {
                    yield return DungeonEvent.FocusCamera(bossEnemy, 1.1f);
                }

                if (bossEnemy.BossEncounterDramaId.HasValue)
                {
                    yield return playEncounterBossDrama(bossEnemy.BossEncounterDramaId.Value);
                }
            }

            // The camera position saved before the sweep is restored before the UI is shown again.
            yield return new WaitForSeconds(0.3f);
            yield return DungeonEvent.FocusCamera(originalCameraPosition, 0.8f);

            yield return new WaitForSeconds(0.1f);
            sys.ShowUi();
        }

        /// <summary>
        /// One search entry: a step number and the tile it belongs to.
        /// </summary>
        struct PathNode
        {
            public PathNode(int step, Loc loc) : this()
            {
                Step = step;
                Loc = loc;
            }

            public int Step { get; private set; }
            public Loc Loc { get; private set; }
        }

        /// <summary>
        /// A breadth-first search outward from dst records, for each reached tile, its distance to
        /// dst plus one, so dst is 1 and 0 means unvisited. The search stops as soon as src is
        /// labelled. The path is then read back from src by repeatedly moving to a passable
        /// neighbour whose label is one lower. The result therefore starts at src and ends at dst,
        /// and a src labelled 4 yields four tiles.
        /// </summary>
        static Loc[] CalcShortestPath(Loc src, Loc dst, Floor floor)
        {
            Func<Loc, bool> isOutOfRange = loc => !(
                0 <= loc.Row && loc.Row < floor.Rows &&
                0 <= loc.Col && loc.Col < floor.Cols
                );
            int[,] steps = new int[floor.Rows, floor.Cols];
            var queue = new Queue<PathNode>();
            queue.Enqueue(new PathNode(1, dst));
            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                var loc = node.Loc;

                // A tile can be queued more than once before it is dequeued. Only the first copy,
                // which carries the lowest step, is kept.
                if (steps[loc.Row, loc.Col] > 0)
                {
                    continue;
                }

                steps[loc.Row, loc.Col] = node.Step;

                if (loc == src)
                {
                    break;
                }

                var neighbors = loc.Neighbors();
                foreach (var neighbor in neighbors)
                {
                    if (isOutOfRange(neighbor))
                    {
                        continue;
                    }

                    if (steps[neighbor.Row, neighbor.Col] > 0)
                    {
                        continue;
                    }

                    var step = node.Step + 1;
                    // Only neighbours the floor lets the search step into from the current tile
                    // are queued. The final false is passed through to CanAdvance unchanged.
                    if (floor.CanAdvance(loc, loc.Toward(neighbor), false))
                    {
                        queue.Enqueue(new PathNode(step, neighbor));
                    }
                }
            }

            // If the search never reached src, its label stays 0. The loop below then does not
            // run, and the path holds src alone.
            var stack = steps[src.Row, src.Col];
            var path = new List<Loc>() { src };
            while (stack > 1)
            {
                var forward = path.Last();
                // Candidates come from Forwards8 for the direction toward dst and are tried in the
                // order it returns them. That order decides between equally short routes.
                var nextLocs = forward.Forwards8(forward.Toward(dst));
                foreach (var nextLoc in nextLocs)
                {
                    if (isOutOfRange(nextLoc))
                    {
                        continue;
                    }

                    if (floor.CanAdvance(forward, forward.Toward(nextLoc), false) && steps[nextLoc.Row, nextLoc.Col] == stack - 1)
                    {
                        path.Add(nextLoc);
                        --stack;
                        break;
                    }
                }
            }

            return path.ToArray();
        }

        /// <summary>
        /// Walks the player to the stairs' Loc offset by (3, 0), shows the witch NPC at the
        /// player's Loc offset by (-2, 0), plays one of three help entries, and lets the witch
        /// leave. The UI stays hidden for the whole sequence.
        /// </summary>
        public static IEnumerator StartWitchEvent(bool isDevil, MainSystem sys)
        {
            var player = sys.Player;
            var playerDestinationLoc = sys.Floor.StairsLoc + new Loc(3, 0);

            sys.HideUi();

            var path = CalcShortestPath(player.Loc, playerDestinationLoc, sys.Floor);

            // CalcShortestPath always puts its src first, so the walk starts from index 1.
            Assert.IsTrue(player.Loc == path[0]);
            for (int i = 1; i < path.Length; ++i)
            {
                var nextLoc = path[i];
                yield return CAction.MoveCharacterWithSyncCamera(player, player.Loc, nextLoc);
            }

            player.PlayWalk(Dir.Down);

            var originalCameraPosition = Camera.main.transform.position;
            var cameraTargetPosition = (player.Loc + new Loc(-1, 0)).ToPosition() + new Vector3(0f, Utils.GetCameraOffsetY());

            yield return new WaitForSeconds(0.5f);

            yield return DungeonEvent.FocusCamera(cameraTargetPosition, 1f);

            // NPC image 3 is created directly as a SpriteStudio character. Its shadow stays hidden
            // until the appear animation reaches frame 40.
            var witch = SSCharacter.Create(CharacterType.Npc, 3, Global.SpriteStudioView);

            witch.HideShadow();
            witch.UpdatePosition((player.Loc + new Loc(-2, 0)).ToPosition());

            sys.Play(SoundEffects.EnemyGravityAttack);

            witch.Play("appear_0", 1);

            // Frame thresholds are checked on every frame while the animation runs, and the flags
            // ensure each shadow change and the exit sound happen only once.
            var shadowVisible = false;
            while (witch.IsAnimarionRunning)
            {
                if (!shadowVisible && witch.FrameNoNow >= 40)
                {
                    witch.ShowShadow();
                    shadowVisible = true;
                }

                yield return null;
            }

            witch.Play("walk_0", 0);

            yield return new WaitForSeconds(1.2f);

            // A devil event always requests help 8000. Otherwise help 8001 plays while
            // NeedsPlayHelp reports it is still needed, and 8002 plays after that.
            if (isDevil)
            {
                yield return sys.PlayHelpIf(8000);
            }
            else if (sys.NeedsPlayHelp(8001))
            {
                yield return sys.PlayHelpIf(8001);
            }
            else
            {
                yield return sys.PlayHelpIf(8002);
            }

            witch.Play("exit_0", 1);

            var exitSeFired = false;
            while (witch.IsAnimarionRunning)
            {
                var frameNo = witch.FrameNoNow;

                if (shadowVisible && frameNo >= 260)
                {
                    shadowVisible = false;
                    witch.HideShadow();
                }

                if (!exitSeFired && frameNo >= 150)
                {
                    exitSeFired = true;
                    sys.Play(SoundEffects.EnemyGravityAttack);
                }

                yield return null;
            }

            // The witch is disposed before the camera returns, and the minimap is refreshed to
            // reflect the player's new position.
            witch.Dispose();

            yield return DungeonEvent.FocusCamera(originalCameraPosition, 1f);

            sys.UpdateMinimap();
            sys.ShowUi();
        }
    }
}
