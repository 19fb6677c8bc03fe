/*
 * Resolves damage, death, curses, enemy transformation, damage reflection and status recovery as
 * coroutines, so nothing animates or waits unless the caller runs what is returned. Every damage
 * entry point builds a DamageCause and passes it to the private Damage routine. Damage lowers HP,
 * plays the hit animation and then runs DieIf, so the death animation, experience and kill
 * messages always come after the hit. ReflectDirectDamageIf sends part of an enemy's melee damage
 * back through that same path. The transformation entry points first rule out a non-enemy or a
 * resisting enemy, then replace the enemy at its old location and facing.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public static class Proc
	{
		// ターゲットが寝状態の場合、一定確率で起きる。
		private static bool DrawWakeUpDeepSleepProbability(CharacterBase target, MainSystem sys)
		{
			// 敵は起きないということにする
			if (target is Enemy)
			{
				return false;
			}
			// Short-circuit evaluation means the probability is drawn only when the target is
			// actually in DeepSleep.
			return target.IsStatus(StatusType.DeepSleep) && sys.IsFire(sys.DungeonSettingMaster.DeepSleepWakeUpProbability);
		}

		// 直接攻撃
		public static IEnumerator DirectDamage(Player player, CharacterBase target, int damage, bool isCritical, CauseType causeType, MainSystem sys)
		{
			// 効果：核熱抵抗は必殺技のダメージはガード可能。
			bool isResistHighHeatInLimit = causeType == CauseType.LimitSkill && player.HasAbility(AbilityType.ResistHighHeatInLimit);
			var isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			// The attribute travels inside the DamageCause so that later handling can tell that
			// the limit-skill damage was resisted.
			var attribute = isResistHighHeatInLimit ? CauseAttribute.ResistedHighHeat : CauseAttribute.None;
			DamageCause cause = new DamageCause(causeType, player.Name, attribute);
			// These wrappers are not iterator methods, so the cause and the wake-up roll are
			// computed at call time, before the returned coroutine first runs.
			return Damage(player, target, damage, isCritical, cause, isWakeUpDeepSleep, false, sys);
		}

		// 敵による直接攻撃
		public static IEnumerator DirectDamage(Enemy enemy, CharacterBase target, int damage, MainSystem sys)
		{
			// Enemy attacks are never critical.
			DamageCause cause = new DamageCause(CauseType.Enemy, enemy.Name);
			var isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			return Damage(enemy, target, damage, false, cause, isWakeUpDeepSleep, false, sys);
		}

		public static IEnumerator DamageByItemThrowing(Player player, CharacterBase target, int damage, string itemName, MainSystem sys)
		{
			DamageCause cause = new DamageCause(CauseType.PlayerItemThrowing, itemName);
			var isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			return Damage(player, target, damage, false, cause, isWakeUpDeepSleep, false, sys);
		}

		public static IEnumerator DamageBySkill(CharacterBase sender, CharacterBase target, int damage, SkillOwner skillOwner, MainSystem sys)
		{
			DamageCause cause = skillOwner.ToDamageCause();
			// Skill damage that is built from a SkillOwner always keeps the experience reward.
			return DamageBySkill(sender, target, damage, cause, false, sys);
		}
		/// <summary>
		/// When isLostExp is true, DieIf reports the kill with 0 experience and skips ObtainExp.
		/// </summary>
		public static IEnumerator DamageBySkill(CharacterBase sender, CharacterBase target, int damage, DamageCause cause, bool isLostExp, MainSystem sys)
		{
			return Damage(sender, target, damage, false, cause, false, isLostExp, sys);
		}

		// 汎用的なダメージの対象は限定されていないので target は人間に限らない。
		public static IEnumerator DamageSpecial(CharacterBase target, int damage, DamageCause cause, MainSystem sys)
		{
			// With a null sender, DieIf shows the defeat message for the target and awards no
			// experience.
			return Damage(null, target, damage, false, cause, false, false, sys);
		}

		private static IEnumerator DamageByDirectAttackReflection(CharacterBase player, CharacterBase target, int damage, MainSystem sys)
		{
			// The sender is a Player, so a reflected kill goes down the experience branch of
			// DieIf.
			Assert.IsTrue(player is Player);
			DamageCause cause = new DamageCause(CauseType.EnemyDirectAttackReflection, player.Name);
			return Damage(player, target, damage, false, cause, false, false, sys);
		}

		private static IEnumerator Damage(CharacterBase sender, CharacterBase target, int damage, bool isCritical, DamageCause cause, bool isWakeUpDeepSleep
			, bool isLostExp, MainSystem sys)
		{
			// Only a Player's GuardStatus cancels damage here, and a guarded player still plays
			// the hit animation with 0 damage.
			if (target is Player && target.IsStatus(StatusType.GuardStatus))
			{
				damage = 0;
			}

			// HP is reduced before the animation so that DieIf, which runs afterwards, sees the
			// value after the hit.
			target.DamageHp(damage, cause, sys.Random);
			var damageDir = target.Dir;
			var walkDir = target.Dir;
			// A blind enemy that survives the hit is given a random walk direction, while the
			// damage direction stays its current facing.
			if (target is Enemy && target.Hp > 0 && target.IsBlindness)
			{
				walkDir = Dirs.RandomDir(sys.Random);
			}
			yield return target.ActionDamageWithPopup(damage, isCritical, isWakeUpDeepSleep, damageDir, walkDir, sys);
			yield return DieIf(sender, target, isLostExp, cause, sys);
		}

		private static bool IsDamageFromPlayer(CharacterBase attacker, DamageCause cause)
		{
			// Poison counts as player damage whatever the attacker is, so an enemy that dies of
			// poison gets DeathCauseType.Player even with a null attacker.
			if (cause.Type == CauseType.Poison)
			{
				return true;
			}
			return attacker is Player;
		}

		public static IEnumerator DieIf(CharacterBase attacker, CharacterBase target, bool isLostExp, DamageCause cause, MainSystem sys)
		{
			// Only enemies are handled here; a player at 0 HP or below passes through with no
			// effect.
			if (target.Hp <= 0 && target is Enemy)
			{
				var targetEnemy = (Enemy)target;
				var dieCauseType = IsDamageFromPlayer(attacker, cause) ? DeathCauseType.Player : DeathCauseType.Other;

				// When exactly one enemy is a boss and not a pseudo-boss, the death sound and
				// DeadEnemy animation are skipped, but OnDied still runs below.
				if (targetEnemy.IsBoss && sys.CountEnemies(e => e.IsBoss && !e.IsPseudoBoss) == 1)
				{
				}
				else
				{
					// Turning a dying boss into a pseudo-boss takes it out of the count above.
					// With two bosses, the first to die plays its animation, and the count for the
					// second one then becomes 1.
					targetEnemy.IsPseudoBoss = targetEnemy.IsBoss;  // ボスフラグを折る
					AudioConsumerExtensions.Play(sys, SoundEffects.EnemyDie);
					yield return CAction.DeadEnemy(targetEnemy);
				}

				target.OnDied(dieCauseType, cause.IsItemDropPromised, sys);

				if (attacker is Player)
				{
					if (isLostExp)
					{
						sys.Msg.DieEnemy(target, 0);
					}
					else
					{
						// The scaled value is both shown in the message and added. The new total
						// is looked up in the table, and Item1 minus the current level is passed
						// as the number of levels gained.
						var expMagnification = attacker.CalcExpMagnification(target.Exp);
						sys.Msg.DieEnemy(target, expMagnification);

						PlayerExpTable playerExpTable = sys.MasterGetter.PlayerExpTable;
						var next = playerExpTable.CalcExpInfo(attacker.Exp + expMagnification);
						attacker.ObtainExp(expMagnification, next.Item1 - attacker.LevelValue, next.Item2, next.Item3, sys.Random);
					}
				}
				else if (attacker == null || attacker is Enemy)
				{
					// 敵が敵を倒したとき
					// しかし、自爆はログを表示しない
					if (!ReferenceEquals(attacker, target))
					{
						// A null attacker gets the defeat message format; an enemy attacker gets
						// the monster-defeats-monster format.
						if (attacker == null)
						{
							sys.Message(string.Format(TermDefinition.DungeonPage.DefeatPlayerMessageFormat, target.Name));
						}
						else
						{
							sys.Message(string.Format(TermDefinition.DungeonPage.MonsterDefeatMonsterMessageFormat, target.Name));
						}
					}
				}
			}
		}

		public static IEnumerator CurseEquipment(Player player, MainSystem sys)
		{
			if (player.CanCurseEquipment())
			{
				// 守護状態の場合は発生確率でキャンセルする
				var guardPercentValue = player.GetAbilitySumValue(AbilityType.GuardCurse);
				// GuardCurse works as a percentage chance summed over abilities; with no such
				// ability (null) the curse always goes ahead.
				if (guardPercentValue.HasValue && Utils.IsFire(guardPercentValue.Value, sys.Random))
				{
					sys.Message(string.Format(TermDefinition.DungeonPage.GuardCurse, player.Name));
				}
				else
				{
					// 装備や装備相当の手持ち装備品
					DungeonItem curseTargetItem = player.ChooseCurseTargetEquipmentOrNull(sys.Random);
					if (curseTargetItem == null)
					{
						// If there is nothing to curse, the coroutine ends with no message, sound
						// or wait.
						yield break;
					}

					// The name is read before SetCurse, so the message names the item as it was
					// before it was cursed.
					string oldItemName = curseTargetItem.GetDungeonItemName();
					curseTargetItem.SetCurse();

					sys.Message(string.Format(TermDefinition.DungeonPage.GotCursedMessageFormat, oldItemName));
					AudioConsumerExtensions.Play(sys, SoundEffects.PlayerEquipmentCursed);

					yield return new WaitForSeconds(0.8f);
				}
			}
		}

		public static IEnumerator EffectPopupResist(CharacterBase target, MainSystem sys, bool isShowLogMessage = true)
		{
			AudioConsumerExtensions.Play(sys, SoundEffects.EffectResist);
			if (isShowLogMessage)
			{
				sys.Message(string.Format(TermDefinition.DungeonPage.Skill_Resist, target.Name));
			}
			// The log message is optional, but the sound, the popup and the 0.2 second wait always
			// happen.
			yield return EffectAnim.PopupResist(target);
			yield return new WaitForSeconds(0.2f);
		}

		private static IEnumerator TransformEnemyInternal(Enemy sourceEnemy, EnemyMaster targetEnemyMaster, MainSystem sys)
		{
			Assert.IsNotNull(targetEnemyMaster);
			// Bosses and IsQuad enemies stay unchanged silently, with no resist popup or message.
			if (sourceEnemy.IsBoss || sourceEnemy.IsQuad)
			{
				yield break;
			}
			var oldLoc = sourceEnemy.Loc;
			var oldDir = sourceEnemy.Dir;
			// Location and facing are saved before OnDied. The old enemy is removed with a System
			// cause and no item drop, and the new one is placed on the same tile facing the same
			// way.
			sourceEnemy.OnDied(DeathCauseType.System, false, sys);

			sys.PlaceEnemy(targetEnemyMaster.Id, oldLoc, oldDir, true);

			AudioConsumerExtensions.Play(sys, SoundEffects.EffectTransformation);
			yield return SSEffect.Smoke(oldLoc);
		}
		private static IEnumerator TransformEnemyInternal(Enemy sourceEnemy, int targetEnemyMasterId, MainSystem sys)
		{
			var enemyMaster = sys.MasterGetter.FindEnemyMaster(targetEnemyMasterId);
			// An unknown master id does nothing and shows no message.
			if (enemyMaster != null)
			{
				yield return TransformEnemyInternal(sourceEnemy, enemyMaster, sys);
			}
		}
		public static IEnumerator TryTransformEnemySpecifically(CharacterBase sourceCharacter, int targetEnemyMasterId, MainSystem sys)
		{
			var sourceEnemy = sourceCharacter as Enemy;
			if (sourceEnemy == null) {
				yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
			}
			else if (sourceEnemy.Guard(AbilityType.Resist_CreatureTransformation, sys.Random)) {
				yield return EffectPopupResist(sourceEnemy, sys);
			} else {
				yield return TransformEnemyInternal(sourceEnemy, targetEnemyMasterId, sys);
			}
		}

		public static IEnumerator TryTransformEnemy(CharacterBase sourceCharacter, EnemyTransformationType enemyTransformationType, MainSystem sys)
		{
			var sourceEnemy = sourceCharacter as Enemy;
			if (sourceEnemy == null) {
				yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
			}
			else if (sourceEnemy.Guard(AbilityType.Resist_CreatureTransformation, sys.Random)) {
				yield return EffectPopupResist(sourceEnemy, sys);
			} else {
				// Master entries whose Id equals the source enemy's Id are excluded, so the enemy
				// cannot be picked to become that same entry.
				Predicate<EnemyMaster> isExclude = (e => e.Id == sourceEnemy.Id);
				var onlyFloorPopup = enemyTransformationType == EnemyTransformationType.FloorPopupOnly;
				int? targetEnemyMasterId = sys.PickUpEnemyTransformationId(isExclude, onlyFloorPopup);
				// When no candidate can be picked, nothing happens and no message appears.
				if (targetEnemyMasterId != null)
				{
					yield return TransformEnemyInternal(sourceEnemy, targetEnemyMasterId.Value, sys);
				}
			}
		}

		/// <summary>
		/// Damages holds the hit values of one enemy attack: an empty array means a miss, and only
		/// the first two entries are ever reflected.
		/// </summary>
		public static IEnumerator ReflectDirectDamageIf(CharacterBase attacker, CharacterBase defender, int[] damages, MainSystem sys)
		{
			// 敵の行動ではないならやめる。
			if (!(attacker is Enemy))
			{
				yield break;
			}
			if (!(defender is Player))
			{
				yield break;
			}
			// 人間が死んでいるならやめる。
			if (defender.Hp <= 0)
			{
				yield break;
			}
			// 人間が守護状態ならやめる。
			if (defender.IsStatus(StatusType.GuardStatus))
			{
				yield break;
			}
			// 攻撃が miss だった場合やめる。
			if (damages.Length == 0)
			{
				yield break;
			}

			var targetEnemy = attacker;
			var player = (Player)defender;
			// 反射計算値
			var reflectionValue = player.DirectDamageReflectionValue;
			if (reflectionValue != null)
			{
				Func<CharacterBase, int, int, int> calcReflectionDamage = (actor, damage, reflectionDamageValue) =>
				{
					// Reflected damage is the rounded percentage with a floor of 1. For example,
					// damage 30 at 25 gives 7.5 + 0.5 = 8. A metal body caps it with Min(1, …),
					// and since the value is already at least 1, the result is exactly 1.
					int colPow = Math.Max(1, (int)(0.5 + damage * reflectionDamageValue / 100d));
					if (Utils.IsMetalBody(actor))
					{
						colPow = Math.Min(1, colPow);
					}
					return colPow;
				};

				// The level is saved because a reflected kill grants experience through DieIf, and
				// the level-up is then reported once, after all reflected hits.
				var oldLevel = player.LevelValue;

				var reflectionPrimaryDamage = calcReflectionDamage(attacker, damages[0], reflectionValue.Value);
				sys.PlaySeDamage(targetEnemy);
				string msg = string.Format(TermDefinition.DungeonPage.ReflectionDamageHeadFormat, player.Name) + Environment.NewLine
					+ string.Format(TermDefinition.DungeonPage.ReflectionDamageValueFormat, MessageManager.MessageDamage(reflectionPrimaryDamage));
				sys.Message(msg);
				yield return DamageByDirectAttackReflection(player, targetEnemy, reflectionPrimaryDamage, sys);
				yield return new WaitForSeconds(0.1f);

				// The second reflected hit happens only if the enemy survived the first one and
				// the attack had exactly two hits.
				if (attacker.Hp > 0 && damages.Length == 2)
				{
					var reflectionSecondaryDamage = calcReflectionDamage(attacker, damages[1], reflectionValue.Value);
					sys.PlaySeDamage(targetEnemy);
					sys.Message(string.Format(TermDefinition.DungeonPage.ReflectionDamageValueFormat, MessageManager.MessageDamage(reflectionSecondaryDamage)));
					yield return DamageByDirectAttackReflection(player, targetEnemy, reflectionSecondaryDamage, sys);
					yield return new WaitForSeconds(0.1f);
				}

				if (oldLevel < player.LevelValue)
				{
					sys.Message(string.Format(TermDefinition.DungeonPage.LevelUpMessageFormat, player.Name, player.LevelValue));
					AudioConsumerExtensions.Play(sys, SoundEffects.PlayerLevelUp);
					yield return player.ActionLevelUp();
				}

				// This runs after every reflection that takes place, whether or not the enemy
				// died.
				sys.PassiveEnemyActionIf();
			}
		}

		public static IEnumerator Elixir(CharacterBase target, MainSystem sys)
		{
			var player = target as Player;
			// Power recovery applies only to players, and its message appears only when
			// RecoverPower reports success.
			if (player != null)
			{
				bool isRecovered = player.RecoverPower();
				if (isRecovered)
				{
					sys.Message(TermDefinition.DungeonPage.SkillElixir);
				}
			}

			// Negative statuses are cleared on any target, with one recovery message for each
			// status actually removed. The 0.5 second wait happens even if nothing changed.
			foreach (var statusType in Status.GetNegativeStatusTypes())
			{
				if (target.RemoveStatus(statusType))
				{
					sys.Msg.RecoverStatus(statusType);
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
	}
}
