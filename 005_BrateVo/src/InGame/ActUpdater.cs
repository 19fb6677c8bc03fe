/*
 * Runs queued acts each frame in a fixed order and reports progress as an ActUpdateResultType. Add
 * sorts acts into highest-priority, move, trap, enemy-stay and general lists. Update drives them
 * in that order, and once all are done it asks the strategy for enemy acts. If the strategy
 * returns none and a turn has elapsed, it queues poison, squall and guardian events, each at most
 * once until Clear.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
	public class ActUpdater
	{
		/// <summary>
		/// Records the event kinds already checked; ClearActs keeps them, so each event is queued
		/// only once per Clear.
		/// </summary>
		private SystemEventFlags _systemEventFlags;

		private List<Act> _moveActs = new List<Act>();
		private List<Act> _trapActs = new List<Act>();
		private List<Act> _enemyStayActs = new List<Act>();
		private List<Act> _acts = new List<Act>();
		private List<Act> _highPriorityActs = new List<Act>();

		public ActUpdater()
		{
		}

		public bool IsUpdatePlayerVisibility { get; set; }

		public bool ShouldSaveInterruptionData { get; private set; }

		public bool IsEmpty()
		{
			int count = _acts.Count + _moveActs.Count + _trapActs.Count + _highPriorityActs.Count;
			return (count == 0);
		}

		public bool IsStopPlayerStepping()
		{
			// Only the general list is checked: any enemy act queued there stops the player's
			// stepping.
			for (int i = 0; i < _acts.Count; i++)
			{
				if (_acts[i] is ActEnemyBase)
					return true;
			}

			return false;
		}

		private bool ShouldCheckSquallEvent(MainSystem sys)
		{
			if (sys.IsTutorialDungeon)
				return false;

			if (sys.IsPuzzleDungeon)
				return false;

			if (sys.IsBottomFloor)
				return false;

			if (sys.IsBossRushDungeon && sys.IsFixedFloor)
				return false;

			return true;
		}

		private bool ShouldCheckGuardianEvent(MainSystem sys)
		{
			if (sys.IsTutorialDungeon)
				return false;

			if (sys.IsPuzzleDungeon)
				return false;

			if (sys.IsSuppressPopupEnemy)
				return false;

			return true;
		}

		private bool AddEventFlag(SystemEventFlags flag)
		{
			// Returns true only the first time a flag is set, so the caller handles each event
			// once.
			if ((_systemEventFlags & flag) == 0)
			{
				_systemEventFlags = _systemEventFlags | flag;
				return true;
			}

			return false;
		}

		private bool CheckSaveInternal(List<Act> acts)
		{
			for (int i = 0; i < acts.Count; i++)
			{
				if (acts[i].IsFinished && acts[i].ShouldSaveInterruptionData)
					return true;
			}
			return false;
		}

		private void CheckSave()
		{
			// Once set, the flag stays true until Clear. High-priority and enemy-stay acts are not
			// checked.
			if (ShouldSaveInterruptionData)
				return;

			if (CheckSaveInternal(_moveActs))
				ShouldSaveInterruptionData = true;

			if (CheckSaveInternal(_trapActs))
				ShouldSaveInterruptionData = true;

			if (CheckSaveInternal(_acts))
				ShouldSaveInterruptionData = true;
		}

		/// <summary>
		/// Keeps high-priority acts, the save flag and the event flags, so Update can use it
		/// between rounds.
		/// </summary>
		private void ClearActs()
		{
			_acts.Clear();
			_moveActs.Clear();
			_trapActs.Clear();
			_enemyStayActs.Clear();
		}

		public void Clear()
		{
			ClearActs();
			_highPriorityActs.Clear();
			ShouldSaveInterruptionData = false;
			_systemEventFlags = SystemEventFlags.None;
		}

		private bool IsMoveAct(Act act)
		{
			return (act is ActPlayerMove) || (act is ActEnemyMove) || (act is ActEnemyDoubleMove);
		}

		public void Add(Act act, ActPriority actPriority = ActPriority.Normal)
		{
			// Priority wins over act type. Otherwise the first matching type chooses the list; for
			// example, an ActPlayerMove goes to the move list.
			if (actPriority == ActPriority.Highest)
			{
				_highPriorityActs.Add(act);
				return;
			}

			if (IsMoveAct(act))
			{
				_moveActs.Add(act);
				return;
			}

			if (act is ActPlayerTrapBase)
			{
				_trapActs.Add(act);
				return;
			}

			if (act is ActEnemyStay)
			{
				_enemyStayActs.Add(act);
				return;
			}

			_acts.Add(act);
		}

		public void AddRange(IList<Act> acts)
		{
			for (int i = 0; i < acts.Count; ++i)
			{
				Add(acts[i]);
			}
		}

		public ActUpdateResultType Update(Player player, List<Enemy> enemies, IList<FieldItemContentModel> fieldItems, Floor floor, Strategy strategy, SquallEventManager squallEventManager, GuardianEventManager guardianEventManager, MainSystem sys)
		{
			// At most one high-priority act is updated per call: the first unfinished one,
			// skipping unstarted acts whose actor is useless.
			for (int i = 0; i < _highPriorityActs.Count; i++)
			{
				var a = _highPriorityActs[i];
				if (a.IsFinished)
					continue;

				if (!a.IsStarted && a.Actor.IsUseless)
				{
					continue;
				}

				if (!a.IsStarted)
				{
					a.UpdateAct(sys);
					break;
				}

				a.UpdateAct(sys);
				break;
			}


			// Everything else waits while any high-priority act runs, or while an unstarted one is
			// still valid.
			if (_highPriorityActs.Any(e => e.IsRunning || (!e.IsStarted && !e.IsInvalid())))
			{
				return ActUpdateResultType.Running;
			}

			// プレイヤーが死亡している場合
			if (player.Hp <= 0)
			{
				return ActUpdateResultType.PlayerDied;
			}

			bool isFinishedMove = true;
			bool isPlayerMoved = false;
			// 移動行動
			for (int i = 0; i < _moveActs.Count; ++i)
			{
				// All move acts advance in the same frame. The result stays Running until every
				// updated move with a usable actor has finished.
				var moveAct = _moveActs[i];
				if (moveAct.Actor.IsUseless)
				{
					continue;
				}

				if (!moveAct.IsFinished)
				{
					moveAct.UpdateAct(sys);
					isFinishedMove = isFinishedMove && moveAct.IsFinished;
				}

				if (moveAct is ActPlayerMove)
					isPlayerMoved = true;
			}
			if (!isFinishedMove)
			{
				return ActUpdateResultType.Running;
			}

			if (isPlayerMoved && sys.ExistsPlayHelp)
			{
				return ActUpdateResultType.JustFinishedPlayerMoveActAndPlayDramaRequested;
			}

			// トラップの処理（敵の移動より後に行われる）
			for (int i = 0; i < _trapActs.Count; i++)
			{
				// Traps run one at a time: the first unfinished trap is updated and the method
				// returns right after, so later lists wait.
				var a = _trapActs[i];
				if (a.IsFinished)
					continue;

				a.UpdateAct(sys);
				if (a.IsFinished && a.IsMoveNextFloorRequested)
				{
					return ActUpdateResultType.MoveNextFloorRequested;
				}
				else if (a.IsFinished)
				{
					if (a.IsMoveNextFloorRequested)
						return ActUpdateResultType.MoveNextFloorRequested;

					return ActUpdateResultType.JustFinishedAct;
				}
				return ActUpdateResultType.Running;
			}

			// 敵の停止
			if (_enemyStayActs.Count > 0)
			{
				// Enemy stay acts must complete within a single update and are then discarded.
				for (int i = 0; i < _enemyStayActs.Count; i++)
				{
					Assert.IsFalse(_enemyStayActs[i].IsStarted);
					_enemyStayActs[i].UpdateAct(sys);
					Assert.IsTrue(_enemyStayActs[i].IsFinished);
				}

				_enemyStayActs.Clear();
			}

			// 動作リストの中身があるか
			bool isFinished = true;
			// Unstarted acts that are invalid, or whose actor is useless, are terminated and
			// skipped. The first act still in progress is updated, and nothing after it runs this
			// frame.
			for (int i = 0; i < _acts.Count; i++)
			{
				var a = _acts[i];
				if (!a.IsStarted)
				{
					if (a.Actor.IsUseless || a.IsInvalid())
					{
						// 既に開始前に倒されていた場合
						a.Terminate();
						continue;
					}
				}

				// IsKeepEvenIfActorDead lets an act continue after its actor becomes useless.
				if (a.Actor.IsUseless && !a.IsKeepEvenIfActorDead)
					continue;

				if (a.IsFinished)
					continue;

				isFinished = false;
				a.UpdateAct(sys);
				if (a.IsFinished)
				{
					// A finished act returns at once so the caller can react; player acts may
					// instead request the next floor or an escape, whose type picks the result.
					if (a is ActPlayerExpedition)
					{
						return ActUpdateResultType.ExpeditionItemGot;
					}
					else if (a is ActPlayerOpening)
					{
						return ((ActPlayerOpening)a).ResultType;
					}
					else if (a is ActPlayerEnding)
					{
						return ((ActPlayerEnding)a).ResultType;
					}
					else if (a is ActPlayerBase)
					{
						if (a.IsMoveNextFloorRequested)
						{
							return ActUpdateResultType.MoveNextFloorRequested;
						}

						if (a.IsEscape)
						{
							switch (a.EscapeType)
							{
								case SkillEscapeDungeonType.All:
									return ActUpdateResultType.EscapeDungeonWithAllItemsRequested;

								case SkillEscapeDungeonType.OnlyEquipments:
									return ActUpdateResultType.EscapeDungeonWithOnlyEquipmentsRequested;

								case SkillEscapeDungeonType.OnlyWeaponAndShield:
									return ActUpdateResultType.EscapeDungeonWithOnlyWeaponAndShieldRequested;
							}
						}
					}

					return ActUpdateResultType.JustFinishedAct;
				}
				else
				{
					break;
				}
			}

			if (isFinished)
			{
				// 行動の決定
				CheckSave();
				ClearActs();

				// New enemy acts start another round; any enemy move among them asks for a player
				// visibility update.
				var enemyActs = strategy.Decide(enemies, fieldItems, player, player.Loc, floor, sys.Random);
				if (enemyActs.Count > 0)
				{
					if (enemyActs.Any(e => e is ActEnemyMove))
					{
						IsUpdatePlayerVisibility = true;
					}

					AddRange(enemyActs);
					isFinished = false;
				}

				if (isFinished)
				{
					// System events are considered only when the strategy returned no acts and a
					// turn has elapsed.
					bool isTurnElapsed = sys.IsElapseTurn();

					if (isTurnElapsed)
					{
						// まだ調査できていないアクションの調べる。
						if (AddEventFlag(SystemEventFlags.PersistentPoison))
						{
							// Null damage means no poison act for that character.
							int? damage = player.CalcPoisonDamage();
							if (damage != null)
							{
								Add(new ActPlayerPersistentPoison(player, damage.Value), ActPriority.Normal);
								isFinished = false;
							}
							for (int i = 0; i < enemies.Count; ++i)
							{
								damage = enemies[i].CalcPoisonDamage();
								if (damage != null)
								{
									Add(new ActEnemyPersistentPoison(enemies[i], damage.Value), ActPriority.Normal);
									isFinished = false;
								}
							}
						}

						// 突風リミット
						if (AddEventFlag(SystemEventFlags.Squall))
						{
							if (ShouldCheckSquallEvent(sys))
							{
								BrateVo.DotRike.ActionLimitInfo info = squallEventManager.FindActionLimitInfo(sys.FloorTurnCount, sys.FloorNumber);
								if (info != null)
								{
									// A squall limit either drops the player to the next floor or
									// only shows a message.
									if (info.IsMoveNextFloor)
									{
										Add(new ActPlayerFallDown(player, info), ActPriority.Normal);
										isFinished = false;
									}
									else
									{
										Add(new ActPlayerSystemMessage(player, info.Message), ActPriority.Normal);
										isFinished = false;
									}
								}
							}
						}

						// 階層ガーディアン
						if (AddEventFlag(SystemEventFlags.Guardian))
						{
							if (ShouldCheckGuardianEvent(sys))
							{
								BrateVo.DotRike.GuardianEvent guardianEvent = guardianEventManager.Update(sys.FloorTurnCount);
								if (guardianEvent != null && guardianEvent.Message != null)
								{
									Add(new ActPlayerSystemMessage(player, guardianEvent.Message), ActPriority.Normal);
									isFinished = false;
								}
							}
						}
					}
				}
			}

			if (!isFinished)
			{
				return ActUpdateResultType.Running;
			}
			else
			{
				return ActUpdateResultType.Finished;
			}
		}

		public bool WaitForRunningAct(MainSystem sys)
		{
			// Updates only the first running act it finds, checking the lists in Update's order;
			// enemy stay acts are never checked.
			foreach (var a in _highPriorityActs)
			{
				if (a.IsRunning)
				{
					a.UpdateAct(sys);
					return true;
				}
			}

			foreach (var a in _moveActs)
			{
				if (a.IsRunning)
				{
					a.UpdateAct(sys);
					return true;
				}
			}
		
			foreach (var a in _trapActs)
			{
				if (a.IsRunning)
				{
					a.UpdateAct(sys);
					return true;
				}
			}

			foreach (var a in _acts)
			{
				if (a.IsRunning)
				{
					a.UpdateAct(sys);
					return true;
				}
			}

			return false;
		}
	}
}
