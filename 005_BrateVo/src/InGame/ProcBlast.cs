/*
 * Resolves an explosion centered on a location. First the sender is handled: an enemy sender dies
 * at once unless it resists high heat or is a boss. Then the field items on the center and its
 * neighbor cells are removed. The damage coroutines for the involved enemies and possibly the
 * player are wrapped in CoroutineWrapper. The blast effect, screen quake, secondary-blast arming
 * and a waiter over those wrappers then run in parallel. CalcBlastDamage is shared by all victims,
 * and DamageInternal either kills outright or applies scaled damage without experience.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	public static class ProcBlast
	{
		private static int CalcBlastDamage(CharacterBase target, BlastDamage blastDamage, RandomBase random)
		{
			// A guarding target takes 0, the only case where the minimum of 1 does not apply.
			if (target.IsStatus(StatusType.GuardStatus))
			{
				return 0;
			}
			else
			{
				var damage = blastDamage.GetDamage(target, random);
				var resistValue = Utils.Clamp(target.GetAbilitySumValueOrDefault(AbilityType.ResistedHighHeat, 0), 0, 100);
				// Resistance is a percentage clamped to 0–100. For example, damage 40 with
				// resistance 25 gives 40 - 10 = 30, and resistance 100 gives 0, which is raised to
				// 1.
				return Math.Max(1, (int)(damage - (damage * resistValue / 100f)));
			}
		}

		// ブラストによる対象が敵
		private static IEnumerator DamageInternal(CharacterBase sender, Enemy targetEnemy, DamageCause cause, BlastDamage blastDamage, MainSystem sys)
		{
			// A death blast kills outright only when the enemy has no ResistedHighHeat ability at
			// any value; otherwise it falls through to scaled damage.
			if (blastDamage.IsDeath && !targetEnemy.HasAbility(AbilityType.ResistedHighHeat))
			{
				// The kill is applied directly and OnDied is called here instead of DieIf, so no
				// experience or kill message follows. A boss skips only the DeadEnemy animation.
				targetEnemy.DamageHp(targetEnemy.MaxHp, cause, sys.Random);
				yield return targetEnemy.ActionDamage(targetEnemy.Dir, targetEnemy.Dir, true);
				if (!targetEnemy.IsBoss)
				{
					yield return CAction.DeadEnemy(targetEnemy);
				}
				targetEnemy.OnDied(DeathCauseType.DestructionInvolved, false, sys);
			}
			else
			{
				// IsMetalKingSlime always takes exactly 1, even when it is guarding.
				int damage = targetEnemy.IsMetalKingSlime ? 1 : CalcBlastDamage(targetEnemy, blastDamage, sys.Random);
				sys.Msg.Damage(targetEnemy, damage);
				// Passing isLostExp as true means that a kill by the player through a blast awards
				// 0 experience.
				yield return Proc.DamageBySkill(sender, targetEnemy, damage, cause, true, sys);
			}
		}

		// ブラストによる対象が攻撃者である場合
		private static IEnumerator InvolvePlayer(Player player, DamageCause cause, BlastDamage blastDamage, MainSystem sys)
		{
			// Unlike Proc.Damage, the popup plays before HP is reduced, and no death check
			// follows.
			var damage = CalcBlastDamage(player, blastDamage, sys.Random);
			// 人間の場合はポップアップ
			yield return player.ActionDamageWithPopup(damage, false, false, sys);
			player.DamageHp(damage, cause, sys.Random);
		}

		// ブラストによる対象が敵
		private static IEnumerator InvolveEnemy(CharacterBase sender, Enemy involvedEnemy, DamageCause cause, BlastDamage blastDamage, MainSystem sys)
		{
			// 今のところ同じ処理
			return DamageInternal(sender, involvedEnemy, cause, blastDamage, sys);
		}

		private static IEnumerator Waiter(CoroutineWrapper[] wrappers)
		{
			// The waiter only watches the wrappers: it yields one frame at a time until every
			// wrapper reports IsFinished, and with an empty array it ends at once.
			while (wrappers.Any(e => !e.IsFinished))
			{
				yield return null;
			}
		}

		private static IEnumerator ReadySecondaryBlast(Enemy[] secondaryBlastEnemies)
		{
			foreach (var e in secondaryBlastEnemies)
			{
				// Each enemy has all of its statuses cleared before ReadyBlast; all of this
				// happens on the coroutine's first step.
				e.RemoveStatusAll();
				e.ReadyBlast();
			}

			yield break;
		}

		public static IEnumerator Execute(CharacterBase sender, Loc senderLoc, Enemy[] involvedEnemies, Enemy[] secondaryBlastEnemies,
			DamageCause damageCause, BlastDamage senderDamage, BlastDamage playerInvolvedDamage, BlastDamage enemyInvolvedDamage, MainSystem sys)
		{
			var actionWrappers = new List<CoroutineWrapper>();

			var enemy = sender as Enemy;
			if (enemy != null)
			{
				// An enemy sender must use a death blast.
				Assert.IsTrue(senderDamage.IsDeath);
				if (enemy.StrategyType == StrategyType.KeepAttackerPositionForever)
				{
					yield return enemy.PlayOneShotSkill(enemy.Dir);
				}

				// A resisting enemy takes its own senderDamage through DamageInternal, as scaled
				// damage instead of death.
				if (enemy.HasAbility(AbilityType.ResistedHighHeat))
				{
					// 大爆発ダメージは防ぐ
					actionWrappers.Add(new CoroutineWrapper(DamageInternal(enemy, enemy, damageCause, senderDamage, sys), sys));
				}
				else
				{
					// A non-boss self-destructs at once: it is hidden and removed before any
					// effect plays. A boss without the resistance is left unchanged.
					if (!enemy.IsBoss)
					{
						enemy.Visible = false;
						enemy.OnDied(DeathCauseType.SelfDestruction, false, sys);
					}
				}
			}

			Func<CoroutineWrapper> involvePlayer = () =>
			{
				// A living player sender takes senderDamage. Otherwise the player takes
				// playerInvolvedDamage when a sender-less blast is on the player's tile, or when
				// an enemy sender is adjacent to the player. In every other case no wrapper is
				// made.
				if (sender is Player && sender.Hp > 0)
				{
					return new CoroutineWrapper(InvolvePlayer((Player)sender, damageCause, senderDamage, sys), sys);
				}
				var playr = sys.Player;
				if ((sender == null && senderLoc == playr.Loc) || (sender is Enemy && sender.IsNeighbor(playr.Loc)))
				{
					return new CoroutineWrapper(InvolvePlayer(playr, damageCause, playerInvolvedDamage, sys), sys);
				}
				return null;
			};

			// Field items on the center and its neighbor cells are removed before any damage
			// coroutine is created.
			foreach (var loc in senderLoc.Neighbors().Concat(new[] { senderLoc }))
			{
				FieldItemContentModel itemContent = sys.FindFieldItem(loc);
				if (itemContent != null)
				{
					sys.RemoveFieldItem(itemContent);
				}
			}
			actionWrappers.AddRange(involvedEnemies.Select(e => new CoroutineWrapper(InvolveEnemy(sender, e, damageCause, enemyInvolvedDamage, sys), sys))
				.ConcatOrEmpty(involvePlayer()));

			AudioConsumerExtensions.Play(sys, SoundEffects.EffectBlast);
			// The four routines run together, and this coroutine ends when Parallel returns.
			yield return sys.Parallel(
				SSEffect.Blast(senderLoc, sys),
				CAction.QuakeScreen(0.25f),
				ReadySecondaryBlast(secondaryBlastEnemies),
				Waiter(actionWrappers.ToArray()));
		}

	}
}
