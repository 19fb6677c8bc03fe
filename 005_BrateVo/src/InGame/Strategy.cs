/*
 * Chooses one turn of actions for every enemy on a floor and returns them as a list of acts for
 * the caller to carry out. Decide resets the shared state, orders the enemies by closeness to the
 * player's next cell, and marks the player and every enemy on the occupancy map. It then calls
 * Logic_Decide for each enemy in repeated passes until a pass decides nothing new. Logic_Decide
 * picks a behaviour branch by status and strategy type. Each successful branch appends acts to
 * _acts and updates _cmap, so enemies decided later see the cells that earlier enemies have
 * already claimed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Graphs;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Holds scratch state that each call to Decide overwrites, so one instance serves one Decide
    /// at a time and keeps nothing between turns except buffer sizes.
    /// </summary>
    public class Strategy
    {
        /// <summary>
        /// Set at the start of every Decide call, so no private helper can be used before Decide
        /// has run at least once.
        /// </summary>
        private Floor _floor;
        /// <summary>
        /// Supplies every random choice in a turn: shuffled directions, probability rolls and
        /// random picks. The number of draws therefore depends on which branches run.
        /// </summary>
        private RandomBase _random;
        /// <summary>
        /// Used only by Logic_BreadPursuer to plan a route to bread inside a room.
        /// </summary>
        private AStarPathFinder _pathFinder;

        /// <summary>
        /// Flags indexed by an enemy's position in the sorted enemies list, not by an enemy id.
        /// Decide grows the array to twice the enemy count when it is too small and clears it on
        /// every call.
        /// </summary>
        private bool[] _actDecided = new bool[128];
        /// <summary>
        /// Occupancy for this turn. The player is placed at its next cell and each enemy at its
        /// current cell, and every successful move is written back, so later decisions see earlier
        /// ones.
        /// </summary>
        private CharacterMap _cmap = new CharacterMap();
        /// <summary>
        /// Output buffer. Decide clears it and returns this same instance, so a caller that keeps
        /// the returned list sees it emptied and refilled by the next Decide.
        /// </summary>
        private List<Act> _acts = new List<Act>();

        /// <summary>
        /// Only the path finder comes from the constructor; the floor and random source are given
        /// to each Decide call instead.
        /// </summary>
        public Strategy(AStarPathFinder pathFinder)
        {
            _pathFinder = pathFinder;
        }

        /// <summary>
        /// Returns the five cells roughly ahead of fm in the direction of to, nearest to the
        /// destination first, so callers can try them in order and take the first one that works.
        /// </summary>
        private Loc[] Approach(Loc fm, Loc to)
        {
            var dir = fm.Toward(to);
            var arr = fm.Forwards5(dir);
            // Compares squared distances, which keep the same order as true distances without a
            // square root. Array.Sort is not stable, so cells at equal distance come back in no
            // guaranteed order.
            Array.Sort(arr, (a, b) =>
            {
                var x = a.SquareDistance(to);
                var y = b.SquareDistance(to);
                return x.CompareTo(y);
            });
            return arr;
        }

        /// <summary>
        /// Lists six headings in order of preference: straight on, one step to each side, two steps
        /// to each side, then straight back, so a blocked enemy turns as little as it can before
        /// reversing.
        /// </summary>
        private Dir[] AdvanceDirs(Dir dir)
        {
            return new[]
            {
                dir,
                dir.Clockwise(1),
                dir.Anticlockwise(1),
                dir.Clockwise(2),
                dir.Anticlockwise(2),
                dir.Opposite()
            };
        }

        /// <summary>
        /// Walks the Approach candidates and stops at the first cell TryMoveTo accepts. It returns
        /// false only when every candidate is occupied or cannot be entered.
        /// </summary>
        private bool TryApproach(Enemy enemy, Loc enemyLoc, Loc dest, Loc playerNextLoc)
        {
            foreach (var i in Approach(enemyLoc, dest))
            {
                if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps an enemy moving in its current heading, turning only as far as needed. It returns
        /// false when all six AdvanceDirs fail.
        /// </summary>
        private bool TryAdvance(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            // On a second action in one turn, enemyLoc already differs from enemy.Loc, because
            // acts are only planned here and the enemy has not moved yet. The heading of the first
            // move is then used instead of the stored Dir.
            var dir = enemy.Loc == enemyLoc ? enemy.Dir : enemy.Loc.Toward(enemyLoc);
            foreach (var i in AdvanceDirs(dir))
            {
                if (TryMoveDir(enemy, enemyLoc, i, playerNextLoc)) return true;
            }
            return false;
        }

        /// <summary>
        /// The single-cell move primitive used by every non-quad branch. On success it both records
        /// the act and moves the enemy on _cmap, so a true result always has these two side
        /// effects.
        /// </summary>
        private bool TryMoveTo(Enemy enemy, Loc enemyLoc, Loc to, Loc playerNextLoc)
        {
            // Callers must pass an adjacent cell and a single-cell enemy; quad enemies go through
            // TryMoveQuadDir.
            Assert.IsTrue(enemyLoc.IsNeighbor(to) && !enemy.IsQuad);
            // The player is also on _cmap, so this check stops an enemy from stepping onto the
            // player's next cell as well as onto another enemy.
            if (_cmap.IsOccupied(to)) return false;
            // An enemy standing in a passage may not step into an enemy-house room that has not
            // yet been entered. Enemies already inside a room are not checked here.
            if (_floor.IsPassageCell(enemyLoc))
            {
                var room = _floor.FindRoom(to);
                if (room != null && room.IsEnemyHouse && !room.IsEntered) return false;
            }
            var dir = enemyLoc.Toward(to);
            // The terrain check covers the step from enemyLoc in direction dir, including water
            // when the enemy can cross it, so diagonal and corner rules are decided by the floor,
            // not here.
            if (_floor.CanAdvance(enemyLoc, dir, enemy.CanMoveWater))
            {
                _acts.Add(new ActEnemyMove(enemy, to, playerNextLoc));
                // Updating the map at once frees the old cell for enemies decided later in the
                // same pass and reserves the new one against them.
                _cmap.Move(enemyLoc, to, enemy);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Sends quad enemies to the quad check and converts a direction into the adjacent target
        /// cell for everyone else.
        /// </summary>
        private bool TryMoveDir(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc)
        {
            if (enemy.IsQuad) return TryMoveQuadDir(enemy, enemyLoc, front, playerNextLoc);
            return TryMoveTo(enemy, enemyLoc, enemyLoc.Forward(front), playerNextLoc);
        }

        /// <summary>
        /// A quad enemy moves by one cell in direction front. Both the terrain test for the whole
        /// block and the occupancy test for its new footprint must pass before the move is
        /// recorded.
        /// </summary>
        private bool TryMoveQuadDir(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc)
        {
            Assert.IsTrue(enemy.IsQuad);
            var to = enemyLoc.Forward(front);
            // CanOccupyQuad is given the enemy itself so the cells it already covers do not count
            // as blocked when the block shifts by one.
            if (_floor.CanAdvanceQuad(enemyLoc, front, enemy.CanMoveWater) && _cmap.CanOccupyQuad(to, enemy))
            {
                _acts.Add(new ActEnemyMove(enemy, to, playerNextLoc));
                _cmap.Move(enemyLoc, to, enemy);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pairs the character found in front with the cell where it was found, which a quad target
        /// can cover more than one of.
        /// </summary>
        private struct DirectAttackSearchResult
        {
            public CharacterBase Target;
            public Loc TargetLoc;
        }

        /// <summary>
        /// Finds something to hit in direction front without checking who it is. Any occupant of
        /// _cmap counts, so another enemy can be chosen as well as the player. It returns null when
        /// nothing attackable is there.
        /// </summary>
        private DirectAttackSearchResult? CanDirectAttack(Enemy enemy, Loc enemyLoc, Dir front)
        {
            if (enemy.IsQuad)
            {
                // For a quad enemy the candidate cells are the ones facing front from its block.
                Loc[] frontLocArray = enemyLoc.FrontQuad(front);

                // When facing diagonally, two more cells are added: from the cell one step behind
                // the first front cell, one step to each side of front. This widens the reach
                // around the corner of the block.
                if (front.IsDiagonal())
                {
                    Loc backLoc = frontLocArray[0].Forward(front.Opposite());
                    frontLocArray = frontLocArray.Concat(new[]
                      {
                            backLoc.Forward(front.Clockwise(1)),
                            backLoc.Forward(front.Anticlockwise(1))
                        }).ToArray();
                }
                foreach (var loc in frontLocArray)
                {
                    // The terrain test runs from the target's cell back toward the attacker, so
                    // obstacles are judged from the target's side.
                    if (_cmap.IsOccupied(loc) && _floor.CanDirectAttack(loc, front.Opposite()))
                    {
                        CharacterBase target = _cmap.GetCharacter(loc);
                        // A quad target is accepted only through the plain front cells; the two
                        // extra diagonal cells are used to reach single-cell targets only.
                        if (target.IsQuad)
                        {
                            if (enemyLoc.FrontQuad(front).Contains(loc))
                            {
                                return new DirectAttackSearchResult { Target = target, TargetLoc = loc };
                            }
                        }
                        else
                        {
                            return new DirectAttackSearchResult { Target = target, TargetLoc = loc };
                        }
                    }
                }

                return null;
            }
            else
            {
                // A single-cell enemy only looks at the one adjacent cell, and the terrain test
                // runs from its own cell.
                var to = enemyLoc.Forward(front);
                if (_cmap.IsOccupied(to) && _floor.CanDirectAttack(enemyLoc, front))
                {
                    var target = _cmap.GetCharacter(to);
                    return new DirectAttackSearchResult { Target = target, TargetLoc = to };
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false at once for enemies without a direct attack, so callers can always try it
        /// before moving.
        /// </summary>
        private bool TryDirectAttack(Enemy enemy, Loc enemyLoc, Dir front)
        {
            if (!enemy.DirectAttackEnabled) return false;

            var attackInfo = CanDirectAttack(enemy, enemyLoc, front);
            if (attackInfo != null)
            {
                _acts.Add(enemy.CreateActAttack(attackInfo.Value.Target, attackInfo.Value.TargetLoc, _random));
                return true;
            }
            return false;
        }

        /// <summary>
        /// What a straight-line ray from FindHitTarget stopped on.
        /// </summary>
        private enum HitResultType
        {
            Player,
            Enemy,
            Wall,
        }
        /// <summary>
        /// Distance is the number of steps from the source to the cell that stopped the ray,
        /// counting the first step as 1.
        /// </summary>
        private struct HitResult
        {
            public HitResultType Type;
            public int Distance;
        }

        /// <summary>
        /// src から 壁か Player に到達するまで dir 方向に進み、Hit情報を返す
        /// 敵がいたらEnemy
        /// </summary>
        private HitResult FindHitTarget(Loc src, Dir dir, Loc playerLoc)
        {
            // 補足: 最初に必ず進めるから、必ず Hit する前提
            var loc = src.Forward(dir);
            // Counts from the first step. For example, with one empty cell and then the player
            // ahead, the ray returns Player with Distance 2.
            int distance = 1;
            while (!_floor.IsWallCell(loc))
            {
                // The player is on _cmap too, so this must be checked before IsOccupied or the
                // player would be reported as an enemy.
                if (loc == playerLoc)
                {
                    return new HitResult { Type = HitResultType.Player, Distance = distance };
                }
                if (_cmap.IsOccupied(loc))
                {
                    // Playerと敵はかぶらないから、Playerまで到達していない壁も敵もない時点で敵
                    return new HitResult { Type = HitResultType.Enemy, Distance = distance };
                }

                loc = loc.Forward(dir);
                ++distance;
            }

            // The wall cell itself is counted, so a wall right next to the source gives Distance
            // 1.
            return new HitResult { Type = HitResultType.Wall, Distance = distance };
        }

        /// <summary>
        /// Tells whether the player can be hit along a straight line within range cells inside the
        /// enemy's room. It is used both as a skill condition and as the arrow attack test.
        /// </summary>
        private bool PositionRelation_StraightLine(Enemy enemy, Loc enemyLoc, Loc playerNextLoc, int range)
        {
            // Adjacency succeeds at once, whatever the range and wherever the enemy stands.
            if (IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc)) return true;

            // An enemy outside any room, such as one in a passage, never gets a line shot unless
            // it is adjacent.
            var beforeRoom = _floor.FindRoom(enemyLoc);
            if (beforeRoom == null) return false;

            // プレイヤー位置は Room.IsInside=false の出入り口でもいい
            var playerNextRoom = _floor.FindRoomIncludingOuterEntrance(playerNextLoc);
            // The player's room lookup also accepts its outer entrance cells, so a player standing
            // in a doorway still counts as in the enemy's room.
            if (beforeRoom != playerNextRoom) return false;

            if (enemy.IsQuad)
            {
                // For a quad enemy one ray is cast from each facing cell. The shot counts only if
                // a ray reaches the player and that ray is no longer than any other ray, so a
                // nearer wall or enemy on another ray blocks it.
                var quad = Utils.CalcFrontQuad(enemyLoc, playerNextLoc);
                var front = quad.Item2;
                var results = quad.Item1.Select(e => FindHitTarget(e, front, playerNextLoc)).ToArray();
                var index = Array.FindIndex(results, e => e.Type == HitResultType.Player);
                if (index != -1)
                {
                    var result = results[index];
                    // If several rays share the shortest distance and one of them hits the player,
                    // the check passes. The ray found first by FindIndex is the one used.
                    if (result.Distance == results.Min(e => e.Distance))
                    {
                        return result.Distance <= range;
                    }
                }

                return false;
            }
            else
            {
                // Toward gives a direction even when the player is not exactly in line. The ray
                // then misses the player and stops on a wall or enemy, which returns false.
                var result = FindHitTarget(enemyLoc, enemyLoc.Toward(playerNextLoc), playerNextLoc);
                if (result.Type == HitResultType.Player) return result.Distance <= range;
                return false;
            }
        }

        /// <summary>
        /// Only quad enemies can meet this condition. It asks whether the block, marching straight
        /// at the player across the room, reaches the player's cell before any of its cells hits a
        /// wall.
        /// </summary>
        private bool IsStraightLineInRoom(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            if (!enemy.IsQuad) return false;

            // Playerと同じ部屋
            if (!_floor.IsSameRoom(enemyLoc, playerNextLoc)) return false;

            // 正方形の敵からの見え方と同じ形でLocがある
            var quad = Utils.CalcFrontQuad(enemyLoc, playerNextLoc);
            var loclist = quad.Item1;
            var front = quad.Item2;
            // At least one facing cell must be in line with the player, otherwise the march could
            // never reach the player's cell.
            if (!loclist.Any(e => e.IsLine(playerNextLoc))) return false;

            // 人間をまっすぐ見たとき、末端まで進めるかどうか
            while (loclist.All(e => !_floor.IsWallCell(e)))
            {
                // Counts the cells that land on a wall in this step. The test succeeds only on a
                // step that reaches the player with this count at zero, and the loop stops once
                // any cell sits on a wall.
                int numberOfCanAdvance = 0;
                bool hitedPlayer = false;
                for (int i = 0; i < loclist.Length; ++i)
                {
                    loclist[i] = loclist[i].Forward(front);
                    if (_floor.IsWallCell(loclist[i])) ++numberOfCanAdvance;

                    if (loclist[i] == playerNextLoc) hitedPlayer = true;
                }

                if (hitedPlayer && numberOfCanAdvance == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A quad enemy counts as adjacent when any of its four cells touches the target cell.
        /// </summary>
        private bool IsNeighborEnemyTo(Enemy enemy, Loc enemyLoc, Loc to)
        {
            if (enemy.IsQuad)
            {
                return enemyLoc.Quad().Any(e => e.IsNeighbor(to));
            }
            else
            {
                return enemyLoc.IsNeighbor(to);
            }
        }

        // =========================================
        // スキル使用可能判定
        // =========================================

        private bool IsMatchSkillCondition_CanDirectAttack(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            // For a quad enemy, it needs one block cell next to the player with the direct-attack
            // terrain check passing from the player's cell toward that cell. A single-cell enemy
            // needs to be adjacent with the check passing from its own cell.
            if (enemy.IsQuad)
            {
                if (enemyLoc.Quad().Any(e => e.IsNeighbor(playerNextLoc)
                    && _floor.CanDirectAttack(playerNextLoc, playerNextLoc.Toward(e))))
                {
                    // ==> 隣接していて、かつ、隣接している座標の中に攻撃可能しているマスがあるかどうか
                    return true;
                }
            }
            else
            {
                return IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc) &&
                    _floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(playerNextLoc));
            }
            return false;
        }

        private bool IsMatchSkillCondition(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            // Maps each condition type to a position or status test. SkillConditionValue serves as
            // the range for the line and sight tests, and any type not listed gives false.
            switch (enemy.SkillConditionType)
            {
                case SkillConditionType.None:
                    return false;
                case SkillConditionType.IsNeighborEnemyAndCanDirectAttack:
                    return IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc);
                case SkillConditionType.IsNeighborEnemy:
                    return IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc);
                case SkillConditionType.IsNeighborEnemyOrExistInSameRoom:
                    return IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc) || _floor.IsSameRoom(enemyLoc, playerNextLoc);
                case SkillConditionType.PositionRelationStraightLine:
                    return PositionRelation_StraightLine(enemy, enemyLoc, playerNextLoc, enemy.SkillConditionValue);
                case SkillConditionType.Always:
                    return true;
                case SkillConditionType.IsInMySight:
                    return _floor.IsSameRoomInRange(playerNextLoc, enemyLoc, enemy.IsQuad, enemy.SkillConditionValue);
                case SkillConditionType.IsStraightLineInRoom:
                    return IsStraightLineInRoom(enemy, enemyLoc, playerNextLoc);
                case SkillConditionType.IsNeighborEnemyOrExistInMySight:
                    if (IsNeighborEnemyTo(enemy, enemyLoc, playerNextLoc)) return true;
                    if (_floor.IsSameRoomInRange(playerNextLoc, enemyLoc, enemy.IsQuad, enemy.SkillConditionValue)) return true;
                    return false;
                case SkillConditionType.IsNeighborAndCanDirectAttackAndPlayerConfusion:
                    // Along with being able to hit the player directly, this case requires the
                    // player to have Paralysis; the next case requires Poison.
                    if (IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc))
                    {
                        return player.IsStatus(StatusType.Paralysis);
                    }
                    return false;
                case SkillConditionType.IsNeighborAndCanDirectAttackAndPlayerPoison:
                    if (IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc))
                    {
                        return player.IsStatus(StatusType.Poison);
                    }
                    return false;
                // Both mission cases share one test: the enemy must carry MissionObjective and the
                // player must be in the same room within SkillConditionValue.
                case SkillConditionType.IsInMissionInSameRoom:
                case SkillConditionType.IsInMissionInMySight:
                    if (enemy.IsStatus(StatusType.MissionObjective))
                    {
                        return _floor.IsSameRoomInRange(playerNextLoc, enemyLoc, enemy.IsQuad, enemy.SkillConditionValue);
                    }
                    return false;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Callers must first make sure the enemy can use its skill. The probability roll only
        /// happens after the condition holds, because &amp;&amp; stops early, so failed conditions
        /// draw no random numbers.
        /// </summary>
        private bool ShouldInvokeSkillAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            Assert.IsTrue(enemy.CanInvokeSkill());

            var condition = IsMatchSkillCondition(enemy, enemyLoc, player, playerNextLoc);
            return condition && Utils.IsFire(enemy.SkillInvokeProbability, _random);
        }

        /// <summary>
        /// 回復術師の行動決定ロジック
        /// </summary>
        private bool Logic_Healer(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, List<Enemy> enemies)
        {
            // Follows two rules depending on the healer's cell. In a passage it acts only when the
            // player is adjacent. In a room it uses Skill.Value1 as its Chebyshev reach. When the
            // player has Bless, the skill is aimed at the player with no probability roll.
            // Otherwise it heals a damaged enemy and the roll applies.
            Assert.IsTrue(enemy.SkillId == SkillType.MaxHpPointIncrease);
            Assert.IsTrue(enemy.CanInvokeSkill());

            var isPlayerBless = player.IsStatus(StatusType.Bless);

            if (_floor.IsPassageCell(enemyLoc))
            {
                if (isPlayerBless)
                {
                    // In a passage, reach is adjacency only, regardless of Skill.Value1.
                    if (enemyLoc.IsNeighbor(playerNextLoc))
                    {
                        _acts.Add(enemy.CreateActSkillAttack(player, null));
                        return true;
                    }
                }
                else
                {
                    if (enemyLoc.IsNeighbor(playerNextLoc))
                    {
                        // Despite the variable names, this keeps the neighbouring damaged enemy
                        // with the lowest Hp. Ties go to the first such enemy in the list, because
                        // the comparison is strict.
                        Enemy maxTarget = null;
                        int maxTargetHp = int.MaxValue;
                        foreach (var i in enemies)
                        {
                            if (i.IsNeighbor(enemyLoc) && !i.IsFullHp && maxTargetHp > i.Hp)
                            {
                                maxTargetHp = i.Hp;
                                maxTarget = i;
                            }
                        }
                        if (maxTarget != null && Utils.IsFire(enemy.SkillInvokeProbability, _random))
                        {
                            _acts.Add(enemy.CreateActSkillAttack(maxTarget, null));
                            return true;
                        }
                    }
                }
                return false;
            }

            Assert.IsTrue(_floor.InRoom(enemyLoc));

            // Skill.Value1 is the reach in Chebyshev steps, used for both the player test and the
            // ally test below.
            var skillRange = enemy.Skill.Value1;

            if (isPlayerBless)
            {
                // The same-room check accepts an outer entrance, so a blessed player in the room's
                // doorway can still be targeted.
                if (_floor.IsSameRoomIncludeingOuterEntrance(enemyLoc, playerNextLoc))
                {
                    if (enemyLoc.ChebyshevDistance(playerNextLoc) <= skillRange)
                    {
                        _acts.Add(enemy.CreateActSkillAttack(player, null));
                        return true;
                    }
                }
                return false;
            }

            if (_floor.IsSameRoom(enemyLoc, playerNextLoc))
            {
                var room = _floor.FindRoom(enemyLoc);
                Enemy maxTarget = null;
                int maxTargetHpRatio = int.MaxValue;
                foreach (var i in enemies)
                {
                    // With reach 2, allies with Hp 10 at distance 1 and Hp 5 at distance 3 give
                    // the Hp 10 one, because the second is out of reach. Distance 0 is always
                    // excluded.
                    if (room.IsInside(i.Loc) && !i.IsFullHp && maxTargetHpRatio > i.Hp)
                    {
                        var d = i.ChebyshevDistance(enemyLoc);
                        if (0 < d && d <= skillRange)
                        {
                            maxTargetHpRatio = i.Hp;
                            maxTarget = i;
                        }
                    }
                }
                if (maxTarget != null && Utils.IsFire(enemy.SkillInvokeProbability, _random))
                {
                    // A target cell is passed only when the reach is exactly 1; longer reaches
                    // pass null.
                    _acts.Add(enemy.CreateActSkillAttack(maxTarget, skillRange == 1 ? maxTarget.Loc : (Loc?)null));
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// 剣スライムの合体スキルの行動決定ロジック
        /// </summary>
        private bool Logic_SkillSwordSlimeFusion(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, List<Enemy> enemies)
        {
            // Fuses with a listed ally. StrategyRestValues holds the ids of enemies that can be
            // partners, and nothing happens when the player is 4 or more Chebyshev steps away.
            Assert.IsTrue(enemy.SkillId == SkillType.SkillSwordSlimeFusion);

            if (enemyLoc.ChebyshevDistance(playerNextLoc) >= 4) return false;

            var mySideIds = enemy.StrategyRestValues;
            // Worked out once: whether this enemy could also hit the player directly from where it
            // stands.
            var isSelfAttackPlayer = enemyLoc.IsNeighbor(playerNextLoc) && _floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(playerNextLoc));
            foreach (var i in enemies)
            {
                if (i == enemy) continue;
                if (Array.IndexOf(mySideIds, i.Id) == -1) continue;
                var isSelfAttackMyside = enemyLoc.IsNeighbor(i.NextLoc) && _floor.CanDirectAttack(enemyLoc, enemyLoc.Toward(i.NextLoc));
                if (isSelfAttackMyside)
                {
                    bool match = false;
                    if (isSelfAttackPlayer)
                    {
                        // When the player is also in direct reach, the partner must be next to the
                        // player too. Otherwise any partner in direct reach will do.
                        if (i.NextLoc.IsNeighbor(playerNextLoc)) match = true;
                    }
                    else
                    {
                        match = true;
                    }
                    // The probability is rolled separately for each matching partner until one
                    // succeeds, so a crowd of partners raises the overall chance.
                    if (match && Utils.IsFire(enemy.SkillInvokeProbability, _random))
                    {
                        _acts.Add(enemy.CreateActSkillAttack(i, null));
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Playerに対してスキル攻撃する行動決定ロジック
        /// 必要に応じて、ワープ等、攻撃を伴うスキルも含む
        /// </summary>
        private bool Logic_SkillAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, List<Enemy> enemies)
        {
            // Returns true once a skill act is added. The healer and fusion skills bypass the
            // generic path entirely, and the two special strategy types try their status-triggered
            // variants before falling back to the generic condition test.
            if (!enemy.CanInvokeSkill()) return false;

            // 特殊処理
            if (enemy.SkillId == SkillType.MaxHpPointIncrease) return Logic_Healer(enemy, enemyLoc, player, playerNextLoc, enemies);
            if (enemy.SkillId == SkillType.SkillSwordSlimeFusion) return Logic_SkillSwordSlimeFusion(enemy, enemyLoc, player, playerNextLoc, enemies);

            if (enemy.StrategyType == StrategyType.BreadPursuer)
            {
                // Builds a fresh dispel skill owned by this enemy's master for the status given,
                // so each use carries its own skill object.
                Func<StatusType, EnemyMaster, SkillBase> f = (aStatusType, anEnemyMaster) =>
                {
                    var type = SkillType.BreadPursuerDispelStatus;
                    var owner = new SkillOwner(SkillOwnerType.Enemy, type, anEnemyMaster);
                    return new SkillBreadPursuerDispelStatus(new Skill(type), owner, aStatusType);
                };

                switch (enemy.SkillConditionType)
                {
                    // For this strategy type, the condition types only choose which player status
                    // is dispelled: IsInMissionInSameRoom pairs with Paralysis and
                    // IsInMissionInMySight with Poison. Both require direct reach, and neither
                    // rolls a probability.
                    case SkillConditionType.IsInMissionInSameRoom:
                        if (IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc) &&
                            player.IsStatus(StatusType.Paralysis))
                        {
                            _acts.Add(new ActEnemySkillAttack(enemy, player, playerNextLoc, f(StatusType.Paralysis, enemy.Master)));
                            return true;
                        }
                        break;
                    case SkillConditionType.IsInMissionInMySight:
                        if (IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc) &&
                            player.IsStatus(StatusType.Poison))
                        {
                            _acts.Add(new ActEnemySkillAttack(enemy, player, playerNextLoc, f(StatusType.Poison, enemy.Master)));
                            return true;
                        }
                        break;
                }
            }

            if (enemy.StrategyType == StrategyType.CrownSlime)
            {
                switch (enemy.SkillId)
                {
                    case SkillType.CrownSlimeThrust:
                        if (player.IsStatus(StatusType.Paralysis) &&
                            IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc))
                        {
                            var type = SkillType.Thrust;
                            var owner = new SkillOwner(SkillOwnerType.Enemy, type, enemy.Master);
                            // The sub-skill takes the crown skill's values after the first two
                            // entries as its own parameters.
                            var skill = new SkillThrust(new Skill(type, enemy.Skill.Values.Skip(2).ToArray()), owner);
                            _acts.Add(new ActEnemySkillAttack(enemy, player, playerNextLoc, skill));
                            return true;
                        }
                        break;
                    case SkillType.CrownSlimePinkQueenSlime:
                        if (player.IsStatus(StatusType.Poison) &&
                            IsMatchSkillCondition_CanDirectAttack(enemy, enemyLoc, playerNextLoc))
                        {
                            var type = SkillType.PinkQueenSlime;
                            var owner = new SkillOwner(SkillOwnerType.Enemy, type, enemy.Master);
                            var skill = new SkillPinkQueenSlime(new Skill(type, enemy.Skill.Values.Skip(2).ToArray()), owner);
                            _acts.Add(new ActEnemySkillAttack(enemy, player, playerNextLoc, skill));
                            return true;
                        }
                        break;
                }
            }

            // 通常処理
            if (ShouldInvokeSkillAttack(enemy, enemyLoc, player, playerNextLoc) && enemy.Skill.IsValidApply(player, playerNextLoc))
            {
                _acts.Add(enemy.CreateActSkillAttack(player, playerNextLoc));
                return true;
            }

            return false;
        }

        /// <summary>
        /// 矢攻撃する行動決定ロジック
        /// </summary>
        private bool Logic_ShootArrowAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // The arrow range comes from StrategyValue1. Adjacency also qualifies through
            // PositionRelation_StraightLine, and a player with Preparation2 is never shot.
            Assert.IsTrue(enemy.StrategyType == StrategyType.ShootArrowAttacker);

            if (isPlayerStealth) return false;

            if (PositionRelation_StraightLine(enemy, enemyLoc, playerNextLoc, enemy.StrategyValue1))
            {
                _acts.Add(enemy.CreateActAttack(player, playerNextLoc, _random));
                return true;
            }

            return false;
        }

        /// <summary>
        /// 混乱状態の敵の行動決定ロジック
        /// </summary>
        private bool Logic_Confusion(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            // Always returns true, so a confused enemy is always decided in its first pass. A
            // sleeping confused enemy never moves: it attacks a random direction if something is
            // there, and otherwise stays facing that direction.
            if (enemy.IsStatus(StatusType.Sleep))
            {
                var randomDir = Dirs.RandomDir(_random);
                if (TryDirectAttack(enemy, enemyLoc, randomDir)) return true;
                _acts.Add(new ActEnemyStay(enemy, randomDir));
                return true;
            }

            // 移動
            foreach (var i in Dirs.RandomDirs(_random))
            {
                // For each random direction a move is tried before an attack, so a confused enemy
                // with a free cell that way walks rather than strikes.
                if (TryMoveDir(enemy, enemyLoc, i, playerNextLoc)) return true;
                if (TryDirectAttack(enemy, enemyLoc, i)) return true;
            }
            // 失敗したら待機
            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// dir方向に攻撃して、失敗したら移動する
        /// </summary>
        private bool Logic_BlindnessForward(Enemy enemy, Loc enemyLoc, Dir front, Loc playerNextLoc)
        {
            // Attack comes before movement, so a blind enemy facing something always hits it.
            // Sleeping enemies may attack here but not move.
            if (TryDirectAttack(enemy, enemyLoc, front)) return true;
            if (!enemy.IsStatus(StatusType.Sleep) && TryMoveDir(enemy, enemyLoc, front, playerNextLoc)) return true;
            return false;
        }

        /// <summary>
        /// 暗闇状態の敵の行動決定ロジック
        /// </summary>
        private bool Logic_Blindness(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            // The first try uses the current heading, worked out as in TryAdvance when this is a
            // second action. The branch always returns true and ends in a stay if nothing works.
            if (Logic_BlindnessForward(enemy, enemyLoc, enemy.Loc == enemyLoc ? enemy.Dir : enemy.Loc.Toward(enemyLoc), playerNextLoc)) return true;

            if (!enemy.IsStatus(StatusType.Sleep))
            {
                // The other directions are shuffled. Only the stored Dir is excluded, so on a
                // second action the heading of the first move can be tried again here.
                foreach (var i in Dirs.RandomDirs(_random).Where(e => e != enemy.Dir))
                {
                    if (Logic_BlindnessForward(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
            }

            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// Unlike the status branches, this returns false when every direction is blocked, letting
        /// Logic_Decide fall through to Logic_MoveDefault.
        /// </summary>
        private bool Logic_MoveRandom(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            if (enemy.IsStatus(StatusType.Sleep))
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            // 移動
            foreach (var i in Dirs.RandomDirs(_random))
            {
                if (TryMoveDir(enemy, enemyLoc, i, playerNextLoc)) return true;
            }
            return false;
        }

        /// <summary>
        /// Always returns true. The tries go in order: first leave the room through the nearest
        /// usable outer entrance, then step away from the player in any of eight directions, then
        /// head for an entrance or any free neighbour, and finally stay.
        /// </summary>
        private bool Logic_RunawayInRoom(
            Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {

            // 逃げ戦法に使用していた探索アルゴリズム
            // Playerと会わないように、Playerと反対側に移動する
            // 反対方向に行けなかったらランダムで移動

            // しかし、部屋の外であれば反対方向へ照準を絞る探索ではうまく逃げられない
            // そこで、探索の候補をきめるとき、部屋の外であれば通常ロジックで逃げるものから採用するようにした

            var thisRoom = _floor.FindRoom(enemyLoc);

            // =================================================================
            // 部屋の外への会敵から逃げるため、Roomの部屋から外に出るようにする
            // =================================================================
            if (thisRoom != null && thisRoom.OuterEntrances.Length > 0)
            {
                // Saved so each candidate cell can be checked for whether it brings the enemy
                // closer to the player.
                var playerRoomDistance = enemyLoc.SquareDistance(playerNextLoc);

                // 通路に近い順
                foreach (var entranceLoc in thisRoom.OuterEntrances.OrderBy(e => e.SquareDistance(enemyLoc)))
                {
                    var dir = enemyLoc.Toward(entranceLoc);
                    foreach (var i in enemyLoc.Forwards3(dir).OrderBy(e => e.SquareDistance(entranceLoc)))
                    {
                        if (_floor.IsRoomCell(i) && i.IsNeighbor(playerNextLoc)) continue; // 行く先が部屋の中でプレイヤーに隣接していたらだめ
                        // Moves that bring the enemy closer are allowed only while it stays 3 or
                        // more Chebyshev steps from the player.
                        if (playerRoomDistance > i.SquareDistance(playerNextLoc) && i.ChebyshevDistance(playerNextLoc) < 3) continue; // 近づいてしまい、しかも近すぎる
                        if (thisRoom.IsCorner(i)) continue;                                 // 角は行かなくていい、どうせ移動済み
                        if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                    }
                }
            }

            // ==========================
            // 部屋の中での通常逃げロジック
            // ==========================

            Dir dir2 = enemyLoc.Toward(playerNextLoc).Opposite();
            // Candidates start from the direction straight away from the player, as ordered by
            // Forwards8.
            foreach (var i in enemyLoc.Forwards8(dir2))
            {
                // 壁や発見した冒険者の隣にはいかない
                // 4方向ではなく、8方向を使うのは、壁際に刺さっているから
                if (i.IsNeighbor(playerNextLoc))
                {
                    // These are the two cells at the corners between the candidate and the player.
                    // A cell next to the player is still allowed if either corner is a wall, and
                    // skipped when both are open.
                    Loc locx = new Loc(i.Row, playerNextLoc.Col);
                    Loc locy = new Loc(playerNextLoc.Row, i.Col);
                    if (_floor.IsWallCell(locx) || _floor.IsWallCell(locy))
                    {
                    }
                    else
                    {
                        continue;
                    }
                }

                if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
            }

            // 反対に行けなかった、候補がなかったら通常の移動

            // Roomの部屋に入口があるなら入口からいなくなる
            if (thisRoom != null && thisRoom.OuterEntrances.Length > 0)
            {
                // This time only the entrance nearest to the enemy is tried, reached through the
                // ordered Approach cells.
                var dest = enemyLoc.NearestLoc(thisRoom.OuterEntrances);
                foreach (var i in Approach(enemyLoc, dest))
                {
                    if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
            }
            else
            {
                // 入口から追われたら、
                // 入口の裏側で待機している場合はそのまま待つ
                // 入口から離れて通路に居る間はフリーズしたように見えるので回避

                foreach (var i in enemyLoc.Neighbors())
                {
                    if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
            }

            // 結局どこにも行けなかったら待機
            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// 逃げる行動決定ロジック
        /// </summary>
        private bool Logic_Runaway(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // Sleep forces a stay. A player who is hidden or out of sight gets the default
            // behaviour. A seen player makes the enemy flee, with a separate rule for passages and
            // for rooms.
            if (enemy.IsStatus(StatusType.Sleep))
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            // 隠密中、プレイヤーを見失ったら デフォルトの行動
            if (isPlayerStealth || !enemy.InSight(playerNextLoc, _floor))
            {
                return Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            // Playerと会わないように、Playerと反対側に移動する
            if (_floor.IsPassageCell(enemyLoc))
            {
                Dir dir = enemyLoc.Toward(playerNextLoc).Opposite();
                // In a passage the enemy tries cells away from the player, skipping any cell next
                // to the player from which the player's cell can be reached in one step.
                foreach (var i in enemyLoc.Forwards8(dir))
                {
                    // 発見した冒険者の隣にはいかない
                    // 4方向ではなく、8方向を使うのは、壁際に刺さっているから
                    if (i.IsNeighbor(playerNextLoc) && _floor.CanAdvance(i, i.Toward(playerNextLoc), enemy.CanMoveWater)) continue;

                    if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
                // 反対がダメだったら通常の移動
                return false;
            }

            // =================================================
            // 部屋の中では見つかっていようがなんだろうが逃げる
            // =================================================
            return Logic_RunawayInRoom(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
        }

        /// <summary>
        /// 見えてない相手から素早く逃げる（一部の侵入者）
        /// </summary>
        private bool Logic_NaiveRunaway(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // Like Logic_Runaway, but in a passage it flees in eight directions only when the
            // player is a cross neighbour. Otherwise it keeps moving along its heading through
            // Forwards5AndBackward. Logic_Decide skips this branch for blessed enemies.
            if (enemy.IsStatus(StatusType.Sleep))
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            // 隠密中、プレイヤーを見失ったら デフォルトの行動
            if (isPlayerStealth || !enemy.InSight(playerNextLoc, _floor))
            {
                return Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            // Playerと会わないように、Playerと反対側に移動する
            if (_floor.IsPassageCell(enemyLoc))
            {
                if (enemyLoc.IsNeighborCross(playerNextLoc))
                {
                    Dir dir = enemyLoc.Toward(playerNextLoc).Opposite();
                    foreach (var i in enemyLoc.Forwards8(dir))
                    {
                        if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                    }
                }
                else
                {
                    foreach (var i in enemyLoc.Forwards5AndBackward(enemy.Dir))
                    {
                        if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                    }
                }
                return false;
            }

            return Logic_RunawayInRoom(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
        }

        /// <summary>
        /// パンプキン・ナイトの行動決定ロジック
        /// </summary>
        private bool Logic_BreadPursuer(Enemy enemy, Loc enemyLoc, Loc playerNextLoc, List<Enemy> enemies, IList<FieldItemContentModel> fieldItems, Floor floor)
        {
            // Moves toward bread or picks it up, and returns false when no bread is relevant so
            // Logic_Decide can continue with the other branches. Bread on the player's next cell
            // is always ignored.
            Assert.IsTrue(enemy.StrategyType == StrategyType.BreadPursuer);

            if (_floor.IsPassageCell(enemyLoc))
            {
                // In a passage only bread on the enemy's own cell or an adjacent cell counts, and
                // the first match in fieldItems order is used.
                var foundBread = fieldItems.FirstOrDefault(e =>
                {
                    if (e.Item.Type == ItemCategoryType.Bread)
                    {
                        if (e.Loc == playerNextLoc) return false;
                        if (e.Loc == enemyLoc || e.Loc.IsNeighbor(enemyLoc)) return true;
                    }
                    return false;
                });
                if (foundBread != null)
                {
                    if (foundBread.Loc == enemyLoc)
                    {
                        _acts.Add(new ActEnemyTakeBread(enemy, foundBread));
                        return true;
                    }

                    // パン行きたい
                    foreach (var i in enemyLoc.Forwards5(enemyLoc.Toward(foundBread.Loc)))
                    {
                        if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                    }
                }
                return false;
            }
            else
            {
                var room = _floor.FindRoom(enemyLoc);
                Assert.IsNotNull(room);

                // In a room, bread counts if it is in the same room or on one of its outer
                // entrances, and the nearest by squared distance is chosen.
                var breads = fieldItems.Where(e => e.Item.Type == ItemCategoryType.Bread).ToArray();
                if (breads.Length > 0)
                {
                    // 同じ部屋のパン
                    var aroundBreads = breads.Where(e => {
                        if (e.Loc == playerNextLoc) return false;
                        return _floor.IsSameRoomIncludeingOuterEntrance(e.Loc, enemyLoc);
                    }).ToArray();

                    if (aroundBreads.Length == 0) return false; // ない

                    // 一番近い方に行く
                    var nearBread = aroundBreads.MinBy(e => e.Loc.SquareDistance(enemyLoc));
                    if (nearBread.Loc == enemyLoc)
                    {
                        _acts.Add(new ActEnemyTakeBread(enemy, nearBread));
                        return true;
                    }

                    var map = new PathFinderMap(floor, null);
                    // The path finder runs on a fresh map built from the floor each time this
                    // branch is reached.
                    var path = _pathFinder.GetReversalPath(enemyLoc.ToGraphPosition(), nearBread.Loc.ToGraphPosition(), map);

                    if (path == null || path.Length < 2) return false;

                    // The second-to-last path entry is used as the cell to head for, so a path of
                    // fewer than two entries is rejected above. The final step still tries the
                    // five cells around that heading, since the exact cell may be taken.
                    var to = Loc.FromGraphPosition(path[path.Length - 2]);
                    foreach (var i in enemyLoc.Forwards5(enemyLoc.Toward(to)))
                    {
                        if (TryMoveTo(enemy, enemyLoc, i, playerNextLoc)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 通路を歩く行動決定ロジック
        /// </summary>
        private bool Logic_MovePassage(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            // At a junction with more than two passages, the enemy picks at random among straight,
            // left and right. Otherwise, and when all three fail, it keeps its heading through
            // TryAdvance.
            Assert.IsTrue(_floor.IsPassageCell(enemyLoc));
            if (_floor.GetNumberOfPassages(enemyLoc) > 2)
            {
                Dir dir = enemy.Dir;

                var dirs = new[] { dir, dir.Left(), dir.Right() }.InplaceShuffle(_random);
                foreach (var i in dirs)
                {
                    if (TryMoveDir(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
            }

            return TryAdvance(enemy, enemyLoc, playerNextLoc);
        }

        /// <summary>
        /// 部屋に移動する行動決定ロジック
        /// </summary>
        private bool Logic_MoveRoom(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            // Sends a room enemy toward a random outer entrance and records it with Follow, so
            // later turns keep heading there through Logic_MoveDefault.
            var thisRoom = _floor.FindRoom(enemyLoc);
            Assert.IsNotNull(thisRoom);

            // 通路に引き寄せ可能な部屋なら、通路に引き寄せて逃げられるようにする
            var outerEntrances = thisRoom.OuterEntrances;

            // With no outer entrance the enemy stays and returns true, so this branch never leaves
            // it undecided.
            if (outerEntrances.Length == 0)
            {
                // 外出口がない！ なにもしない、はず
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }
            else if (outerEntrances.Length > 1)
            {
                // 通路と隣接するところにいる敵が、通路で逃げられる状態の時は
                // 奥側に行くようにする

                outerEntrances = outerEntrances.Where(e => !(e.ManhattanDistance(enemyLoc) == 1)).ToArray();
                if (outerEntrances.Length == 0)
                {
                    _acts.Add(new ActEnemyStay(enemy, null));
                    return true;
                }
            }

            Loc dest = outerEntrances.Choose(_random);
            enemy.Follow(dest);
            return TryApproach(enemy, enemyLoc, dest, playerNextLoc);
        }

        /// <summary>
        /// Moves a quad enemy toward the player only when both are in the same room. It tries the
        /// five headings nearest the player's direction, and returns false when they are all
        /// blocked or the player is elsewhere.
        /// </summary>
        private bool Logic_MoveQuad(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            Assert.IsTrue(enemy.IsQuad);

            // 部屋にいようが通路にいようが、Playerと同じ部屋なら攻撃しに行くようにする
            if (_floor.IsSameRoom(enemyLoc, playerNextLoc))
            {
                var front = enemy.Toward(playerNextLoc);
                foreach (var i in new[] { front,
                  front.Clockwise(1), front.Anticlockwise(1),
                  front.Clockwise(2), front.Anticlockwise(2) })
                {
                    if (TryMoveDir(enemy, enemyLoc, i, playerNextLoc)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// デフォルトの行動決定ロジック
        /// </summary>
        private bool Logic_MoveDefault(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // The fallback for most enemies. The enemy must already be on _cmap, which Decide
            // guarantees. It can return false in several ways, and that leaves the enemy for the
            // next pass.
            Assert.IsTrue(_cmap.IsOccupied(enemyLoc));

            if (enemy.IsStatus(StatusType.Sleep))
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            // 隠密中でなく、プレイヤーが見えていたら追う
            if (!isPlayerStealth && enemy.InSight(playerNextLoc, _floor))
            {
                var room = _floor.FindRoom(enemyLoc);

                // 部屋内でプレイヤーを見たら出入り口へ追従する
                if (room != null && room.IsOuterEntrance(playerNextLoc))
                {
                    enemy.Follow(playerNextLoc);
                }
                else
                {
                    enemy.CancelFollow();
                }

                // Playerに接近しておかないと逃げられる
                if (TryApproach(enemy, enemyLoc, playerNextLoc, playerNextLoc)) return true;
            }
            else
            {
                // An unseen player in a passage drops the follow target and uses passage walking.
                // A room enemy with a target keeps approaching it, and otherwise a room enemy
                // picks an entrance.
                if (_floor.IsPassageCell(enemyLoc))
                {
                    enemy.CancelFollow();
                    return Logic_MovePassage(enemy, enemyLoc, playerNextLoc);
                }
                else if (enemy.IsFollow)
                {
                    if (TryApproach(enemy, enemyLoc, enemy.FollowLoc, playerNextLoc)) return true;
                }
                else if (_floor.IsRoomCell(enemyLoc))
                {
                    return Logic_MoveRoom(enemy, enemyLoc, playerNextLoc);
                }
            }

            return false;
        }

        /// <summary>
        /// The attack counts when any block cell touches the player. The direction runs from the
        /// enemy to the player, and the terrain test is made from the player's cell back toward the
        /// enemy.
        /// </summary>
        private bool TryDirectBossAttack(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc)
        {
            var locs = enemyLoc.Quad();
            if (locs.Any(e => e.IsNeighbor(playerNextLoc)))
            {
                var dir = enemy.Toward(playerNextLoc);
                if (_floor.CanDirectAttack(playerNextLoc, dir.Opposite()))
                {
                    _acts.Add(enemy.CreateActAttack(player, playerNextLoc, _random));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the boss rules: the enemy is a boss, it is a quad, and its four cells are on
        /// _cmap.
        /// </summary>
        private void AssertBossPresence(Enemy enemy, Loc enemyLoc)
        {
            Assert.IsTrue(enemy.IsBoss);
            Assert.IsTrue(enemy.IsQuad);
            Assert.IsTrue(_cmap.IsOccupiedQuad(enemyLoc, enemy));
        }

        /// <summary>
        /// 悪魔公・ドラゴン公の行動決定ロジック
        /// </summary>
        private bool Logic_DevilOrDevilDragon(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // Always returns true. The tries go in order: stay while the player is hidden, then a
            // direct attack, then a quad move unless asleep, and otherwise stay.
            Assert.IsTrue(enemy.StrategyType == StrategyType.Boss);

            AssertBossPresence(enemy, enemyLoc);

            if (isPlayerStealth)
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) return true;

            if (!enemy.IsStatus(StatusType.Sleep))
            {
                if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) return true;
            }

            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// 元クイーンスライムの行動決定ロジック
        /// </summary>
        private bool Logic_QueenSlime(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // Follows the same order as Logic_DevilOrDevilDragon: stay if the player is hidden,
            // attack, move unless asleep, otherwise stay.
            Assert.IsTrue(enemy.StrategyType == StrategyType.QueenSlime);

            AssertBossPresence(enemy, enemyLoc);

            if (isPlayerStealth)
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) return true;

            if (!enemy.IsStatus(StatusType.Sleep))
            {
                if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) return true;
            }

            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// One entry of the breadth-first search. Dir is the first step taken from the start,
        /// carried unchanged to every later cell reached through it.
        /// </summary>
        private struct CrownSlimeSarchCell
        {
            /// <summary>
            /// Step is the number of quad moves from the start position.
            /// </summary>
            public int Step;
            public Dir Dir;
            public Loc Loc;
        }

        /// <summary>
        /// Searches up to 10 quad moves within the player's area for a position whose block cell
        /// nearest the player touches the player with open terrain between them. It returns the
        /// first step toward the best such position, or null if the player is more than 5 Chebyshev
        /// steps away or nothing qualifies.
        /// </summary>
        private Dir? Logic_CrownSlime_Search(Enemy enemy, Loc enemyLoc, Loc playerNextLoc)
        {
            if (enemyLoc.ChebyshevDistance(playerNextLoc) > 5) return null;

            var queue = new Queue<CrownSlimeSarchCell>();
            int minDepth = int.MaxValue;
            Dir? result = null;

            var closed = new HashSet<Loc>();
            queue.Enqueue(new CrownSlimeSarchCell { Step = 0, Loc = enemyLoc });
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();

                // The HashSet keeps each cell to one visit, because a cell can be queued more than
                // once before it is taken out.
                if (!closed.Add(c.Loc)) continue;

                // 新しい最短捜索パターンを見つけたのか
                Loc front = playerNextLoc.NearestLoc(c.Loc.Quad());
                int parent_sd = front.SquareDistance(playerNextLoc);
                // Smaller squared distance wins, and since cells come out in step order, a tie
                // keeps the one reached in fewer steps. The start cell is excluded because it has
                // no first step.
                if (parent_sd < minDepth && c.Step > 0 &&
                    front.IsNeighbor(playerNextLoc) && _floor.CanAdvance(playerNextLoc, playerNextLoc.Toward(front), false))
                {
                    minDepth = parent_sd;
                    result = c.Dir;
                }

                // Search bounds: no cell is expanded past 10 steps or from 6 or more Chebyshev
                // steps away from the player.
                if (c.Step == 10) continue;
                if (c.Loc.ChebyshevDistance(playerNextLoc) >= 6) continue;

                var dir = front.Toward(playerNextLoc);
                // Expansion directions are ordered around the direction from the nearest block
                // cell to the player, but all eight are still queued if passable.
                foreach (var advanceDir in dir.Forwards8())
                {
                    var nextLoc = c.Loc.Forward(advanceDir);
                    if (_floor.CanAdvanceQuad(c.Loc, advanceDir, enemy.CanMoveWater) && _cmap.CanOccupyQuad(nextLoc, enemy))
                    {
                        queue.Enqueue(new CrownSlimeSarchCell
                        {
                            Step = c.Step + 1,
                            Loc = nextLoc,
                            Dir = (c.Step == 0 ? advanceDir : c.Dir)
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// クラウンスライムの行動決定ロジック
        /// </summary>
        private bool Logic_CrownSlime(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            // Always returns true. In the same room it follows the search's first step, trying the
            // five headings nearest it. When the search finds nothing it falls back to
            // Logic_MoveQuad, and otherwise it stays.
            Assert.IsTrue(enemy.StrategyType == StrategyType.CrownSlime);

            AssertBossPresence(enemy, enemyLoc);

            if (isPlayerStealth)
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) return true;

            if (!enemy.IsStatus(StatusType.Sleep))
            {
                if (_floor.IsSameRoom(enemyLoc, playerNextLoc))
                {
                    var bestDir = Logic_CrownSlime_Search(enemy, enemyLoc, playerNextLoc);
                    if (bestDir != null)
                    {
                        // If all five headings near the best direction are blocked, there is no
                        // Logic_MoveQuad fallback and the enemy stays.
                        foreach (var dir in bestDir.Value.Forwards5())
                        {
                            if (TryMoveDir(enemy, enemyLoc, dir, playerNextLoc)) return true;
                        }
                    }
                    else
                    {
                        if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) return true;
                    }
                }
            }

            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// Follows the same order as the other bosses: stay while the player is hidden, attack,
        /// move unless asleep, otherwise stay.
        /// </summary>
        private bool Logic_BossKnight(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, bool isPlayerStealth)
        {
            Assert.IsTrue(enemy.StrategyType == StrategyType.BossKnight);

            AssertBossPresence(enemy, enemyLoc);

            if (isPlayerStealth)
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            if (TryDirectBossAttack(enemy, enemyLoc, player, playerNextLoc)) return true;

            if (!enemy.IsStatus(StatusType.Sleep))
            {
                if (Logic_MoveQuad(enemy, enemyLoc, player, playerNextLoc)) return true;
            }

            _acts.Add(new ActEnemyStay(enemy, null));
            return true;
        }

        /// <summary>
        /// 侵入者ブロッカーの行動決定ロジック
        /// </summary>
        private bool Logic_Blocker(Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc, List<Enemy> enemies, Floor floor)
        {
            // Always returns true and never moves. A blind blocker stays. A confused one may use
            // its skill on a random qualifying character. Otherwise it uses its skill on the
            // player unless the player has Preparation2, and else stays facing the player.
            Assert.IsTrue(enemy.StrategyType == StrategyType.Blocker);

            if (enemy.IsStatus(StatusType.Blindness))
            {
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            if (enemy.IsStatus(StatusType.Confusion))
            {
                var foundSkillTarget = false;
                if (enemy.CanInvokeSkill())
                {
                    // While confused, the player and every other single-cell non-boss enemy are
                    // candidates. Each is tested as if standing at its own cell, with its own
                    // probability roll.
                    var cands = new List<CharacterBase>();
                    if (ShouldInvokeSkillAttack(enemy, enemyLoc, player, playerNextLoc))
                        cands.Add(player);
                    foreach (var i in enemies)
                    {
                        if (i == enemy) continue;
                        if (i.IsBoss || i.IsQuad) continue;
                        if (ShouldInvokeSkillAttack(enemy, enemyLoc, player, i.Loc))
                            cands.Add(i);
                    }
                    if (cands.Count > 0)
                    {
                        foundSkillTarget = true;
                        // One candidate is chosen at random with the turn's random source, so
                        // several hits in one turn still give one skill act.
                        var target = cands.Choose(_random);
                        _acts.Add(enemy.CreateActSkillAttack(target, null));
                    }
                }

                if (!foundSkillTarget)
                {
                    _acts.Add(new ActEnemyStay(enemy, null));
                }
                return true;
            }

            // 身構えている相手には暗殺できない
            if (!player.IsStatus(StatusType.Preparation2) && Logic_SkillAttack(enemy, enemyLoc, player, playerNextLoc, enemies)) return true;

            _acts.Add(new ActEnemyStay(enemy, enemyLoc.Toward(playerNextLoc)));
            return true;
        }

        /// <summary>
        /// 敵の行動を決定する
        /// </summary>
        private bool Logic_Decide(
            Enemy enemy, Loc enemyLoc, Player player, Loc playerNextLoc,
            List<Enemy> enemies, IList<FieldItemContentModel> fieldItems, Floor floor)
        {

            // Preparation2 on the player is treated as stealth for every branch below.
            var isPlayerStealth = player.IsStatus(StatusType.Preparation2);

            // MoveNeighborOnly enemies stay once adjacent to the player and never attack.
            // Otherwise they use the default behaviour, and stay if that fails.
            if (enemy.StrategyType == StrategyType.MoveNeighborOnly)
            {
                if (enemyLoc.IsNeighbor(playerNextLoc))
                {
                    _acts.Add(new ActEnemyStay(enemy, null));
                    return true;
                }
                else if (Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth))
                {
                    return true;
                }
                _acts.Add(new ActEnemyStay(enemy, null));
                return true;
            }

            // Blocker is checked before confusion and blindness because Logic_Blocker handles
            // those statuses itself.
            if (enemy.StrategyType == StrategyType.Blocker)
            {
                return Logic_Blocker(enemy, enemyLoc, player, playerNextLoc, enemies, floor);
            }

            // こんらん
            if (enemy.IsStatus(StatusType.Confusion))
            {
                return Logic_Confusion(enemy, enemyLoc, player, playerNextLoc);
            }
            // 暗闇時の行動
            if (enemy.IsStatus(StatusType.Blindness))
            {
                return Logic_Blindness(enemy, enemyLoc, player, playerNextLoc);
            }

            // 逃げる戦法
            if (enemy.StrategyType == StrategyType.Runaway || enemy.StrategyType == StrategyType.RunawaySkillMove)
            {
                return Logic_Runaway(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            if (enemy.StrategyType == StrategyType.NaiveRunaway && !enemy.IsStatus(StatusType.Bless))
            {
                return Logic_NaiveRunaway(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            // パンとり
            if (enemy.StrategyType == StrategyType.BreadPursuer)
            {
                if (Logic_BreadPursuer(enemy, enemyLoc, playerNextLoc, enemies, fieldItems, floor))
                {
                    return true;
                }
            }

            // スキル攻撃
            if (!isPlayerStealth && Logic_SkillAttack(enemy, enemyLoc, player, playerNextLoc, enemies)) return true;

            if (enemy.StrategyType == StrategyType.Boss)
            {
                return Logic_DevilOrDevilDragon(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            if (enemy.StrategyType == StrategyType.QueenSlime)
            {
                return Logic_QueenSlime(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            if (enemy.StrategyType == StrategyType.CrownSlime)
            {
                return Logic_CrownSlime(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            if (enemy.StrategyType == StrategyType.BossKnight)
            {
                return Logic_BossKnight(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth);
            }

            // 攻撃できそうなら攻撃する
            if (!isPlayerStealth && enemyLoc.IsNeighbor(playerNextLoc)
                && TryDirectAttack(enemy, enemyLoc, enemyLoc.Toward(playerNextLoc))) return true;

            if (enemy.StrategyType == StrategyType.ShootArrowAttacker)
            {
                if (Logic_ShootArrowAttack(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth)) return true;
            }


            // ランダム移動
            if (enemy.StrategyType == StrategyType.RandomMove)
            {
                if (Logic_MoveRandom(enemy, enemyLoc, player, playerNextLoc)) return true;
            }

            // 何もできなかった場合はデフォルトの行動
            if (Logic_MoveDefault(enemy, enemyLoc, player, playerNextLoc, isPlayerStealth)) return true;

            // なにもしない
            return false;
        }
        
        /// <summary>
        /// Returns the acts for the whole turn in the order they were decided. The enemies list is
        /// sorted in place, so the caller's list is left reordered. The random source and floor are
        /// kept for the helpers used during this call.
        /// </summary>
        public List<Act> Decide(List<Enemy> enemies, IList<FieldItemContentModel> fieldItems, Player player, Loc playerNextLoc, Floor floor, RandomBase random)
        {
            _cmap.Reset();
            _floor = floor;
            _random = random;
            _acts.Clear();

            // Grows the flag array to twice the enemy count when it is too small. For example, 130
            // enemies against 128 slots gives 260 slots.
            if (enemies.Count > _actDecided.Length)
            {
                _actDecided = new bool[enemies.Count * 2];
            }

            // プレイヤーに まずは近い を優先
            // 同じ距離なら Row の大きい方を優先
            enemies.Sort((a, b) =>
            {
                // Nearer enemies are decided first and so get first claim on free cells. Two
                // enemies both at squared distance 2 in rows 5 and 7 are ordered row 7 first.
                var da = a.Loc.SquareDistance(playerNextLoc);
                var db = b.Loc.SquareDistance(playerNextLoc);
                if (da == db)
                {
                    return b.Row.CompareTo(a.Row);
                }
                return da.CompareTo(db);
            });

            // Flags are cleared over the whole array, since it may still hold values from a larger
            // earlier turn.
            Array.Clear(_actDecided, 0, _actDecided.Length);

            var roomCount = floor.Rooms.Length;

            // The player is placed at its next cell before any enemy so no enemy can move onto it.
            _cmap.Occupy(playerNextLoc, player);

            for (var i = 0; i < enemies.Count; ++i)
            {
                var e = enemies[i];
                // 行動できないキャラクターは 行動済み扱いにする
                if (e.ActCount <= 0 || e.Hp <= 0 || e.CannotAct())
                    _actDecided[i] = true;
                _cmap.Occupy(e.Loc, e);
            }

            var updated = true;
            // Repeats passes while any enemy was decided in the last pass. An enemy blocked
            // earlier is retried after others have moved away, and enemies that never succeed
            // simply produce no act.
            while (updated)
            {
                updated = false;

                for (int i = 0; i < enemies.Count; ++i)
                {
                    if (_actDecided[i]) continue;
                    var enemy = enemies[i];

                    Assert.IsTrue(enemy.ActCount > 0);

                    if (Logic_Decide(enemy, enemy.Loc, player, playerNextLoc, enemies, fieldItems, floor))
                    {
                        // Enemies with more than one action decide again from the cell their first
                        // act moved them to, or from their current cell if the first act was not a
                        // move.
                        if (enemy.ActCount > 1)
                        {
                            var last = _acts.Last();
                            Assert.IsTrue(last.Actor == enemy);
                            var loc = enemy.Loc;
                            if (last is ActEnemyMove)
                            {
                                loc = ((ActEnemyMove)last).NextLoc;
                            }

                            // もう一回行動する
                            if (Logic_Decide(enemy, loc, player, playerNextLoc, enemies, fieldItems, floor))
                            {
                                // Both of the last two acts must belong to this enemy, because the
                                // two decisions for one enemy run back to back.
                                var c = _acts.Count;
                                Assert.IsTrue(_acts[c - 1].Actor == enemy);
                                Assert.IsTrue(_acts[c - 2].Actor == enemy);
                                Assert.IsTrue(c >= 2);

                                // 回り道（2回移動して回り道してる時は合体させる
                                if (_acts[c - 2] is ActEnemyMove && _acts[c - 1] is ActEnemyMove)
                                {
                                    var m0 = (ActEnemyMove)_acts.Pop();
                                    var m1 = (ActEnemyMove)_acts.Pop();
                                    _acts.Add(new ActEnemyDoubleMove(enemy, m1.NextLoc, m0.NextLoc, playerNextLoc, Config.WalkingDuration));
                                }
                                // スキルと移動を使う
                                else if (_acts[c - 2] is ActEnemySkillAttack)
                                {
                                    // 特例、移動を消さない
                                }
                                else if (!(_acts[c - 2] is ActEnemyMove) && _acts[c - 1] is ActEnemyMove)
                                {
                                    var act = _acts.Pop();
                                    _acts.Pop();
                                    enemy.ConsumeActCount(1);
                                    _acts.Add(act);
                                }
                            }
                        }

                        // The enemy is marked done only after a successful decision, and any
                        // success makes the outer loop run another pass.
                        _actDecided[i] = true;
                        updated = true;
                    }
                }

            }

            return _acts;
        }
    }
}
