using WelneLio;
using WelneLio.Randoms;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 敵のアクション
	/// </summary>
	public abstract class ActEnemyAttackBase : ActEnemyBase
	{
		DirectDamageResult _damage;
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="enemy">行動するキャラクター</param>
		/// <param name="target">ターゲットとなるキャラクター</param>
		/// <param name="targetLoc">目標地点</param>
		/// <param name="damage">ダメージ</param>
		protected ActEnemyAttackBase(
			Enemy enemy,
			CharacterBase target,
			Loc targetLoc,
			DirectDamageResult damage)
			: base(enemy)
		{
			// Both the enemy and the target must be non-null; Target is read without checks
			// afterwards.
			Assert.IsNotNull(enemy);
			Assert.IsNotNull(target);

			Target = target;
			TargetLoc = targetLoc;
			_damage = damage;
		}

		/// <summary> ターゲット </summary>
		protected CharacterBase Target { get; private set; }

		/// <summary> ターゲットの目標地点 </summary>
		protected Loc TargetLoc { get; private set; }

		/// <summary> ダメージの値 </summary>
		protected int DamageValue
		{
			get { return _damage.Damage; }
		}

		/// <summary> ヒットしたか </summary>
		protected bool IsHit
		{
			get { return !IsMiss; }
		}

		/// <summary> ミスしたか </summary>
		protected bool IsMiss
		{
			get { return _damage.IsMiss; }
		}

		/// <summary> ターゲットがゴースト可で見えない敵の時に行動するとターゲットが動いてしまうのでその対策 </summary>
		/// <param name="target">ターゲットのキャラクター</param>
		/// <param name="actor">行動するキャラクター</param>
		/// <param name="sys">システム</param>
		protected void TurnAroundTargetIfNeeded(
			CharacterBase target,
			CharacterBase actor,
			MainSystem sys)
		{
			var playerOrNull = target as Player;
			// プレイヤーの正面に敵がいるとバグる対策
			if (playerOrNull != null && actor is Enemy && ((Enemy)actor).IsGhostFamily && playerOrNull.IsVisibleGhost == false)
			{
				return;
			}
			Utils.TurnAroundTargetIfNeeded(target, actor, sys);
		}

		/// <summary> 無効状態 </summary>
		/// <returns> true:無効 false:無効でない </returns>
		public override bool IsInvalid()
		{
			// An attack is dropped when the target is dead or no longer occupies the targeted
			// location.
			if (Target.Hp <= 0)
			{
				// ターゲットが死んでいたら無効
				return true;
			}

			if (!Target.IsOccupy(TargetLoc))
			{
				// ターゲットとの距離が目標地点から変わっていたら無効
				return true;
			}

			return false;
		}

		/// <summary> 攻撃にかかわる何らかの効果を適用する必要があるかどうか </summary>
		/// <param name="random">乱数</param>
		/// <returns>効果を適用すべきかどうか</returns>
		protected bool NeedsApplySideEffect(RandomBase random)
		{
			// All of these are required in order: a hit, a side-effect skill, no poison on the
			// enemy, the skill's own condition, then the probability roll. The roll draws from
			// random only if every earlier check passed.
			if (IsHit && Enemy.Skill.IsSideEffect)
			{
				// 毒化が掛かっている敵は特殊効果を起こさない
				if (Enemy.IsStatus(StatusType.Poison))
				{
					return false;
				}

				if (Enemy.Skill.NeedsApplySideEffect(Target, random))
				{
					return Utils.IsFire(Enemy.SkillInvokeProbability, random);
				}
			}

			return false;
		}

		/// <summary>
		/// 追加アクション
		/// </summary>
		/// <param name="sys">システム</param>
		protected override IEnumerator RunAdditional(MainSystem sys)
		{
			// 毒化が掛かっている敵は特殊効果を起こさない
			if (Enemy.IsStatus(StatusType.Poison))
			{
				yield break;
			}

			// This needs a hit on a living target, an additional skill and its own probability
			// roll. A poisoned enemy returns before any roll.
			if (IsHit && Target.Hp > 0 && Enemy.Skill.IsAdditional && sys.IsFire(Enemy.SkillInvokeProbability))
			{
				yield return Enemy.Skill.Apply(Enemy, Target, sys);
			}
		}

		/// <summary> 攻撃時移動処理 </summary>
		/// <returns>処理の完了を待つ列挙子</returns>
		protected IEnumerator StartMoveOnAttack()
		{
			// Invisible actors do not lunge.
			if (!Actor.Visible)
			{
				yield break;
			}
			yield return CAction.MoveWithEase(
				Actor,
				0.1f,
				dst: CharacterUtils.CalcEnemyAttackDstPosition(Enemy, Target),
				ease: EaseType.OutExpo);
		}

		/// <summary> 打撃を受けた際の処理 </summary>
		/// <param name="target">ターゲットのキャラクター</param>
		/// <param name="sys">システム</param>
		/// <returns>処理の完了を待つ列挙子</returns>
		protected IEnumerator HitAttack(
			CharacterBase target,
			MainSystem sys)
		{
			// メタルボディは1ダメージしか受けない
			int damage = DamageValue;
			if (Utils.IsMetalBody(target))
			{
				// A metal body caps damage at 1; for example 25 becomes 1 and 0 stays 0.
				damage = Mathf.Min(1, damage);
			}

			// The message and sound come before the damage is applied.
			sys.Msg.Damage(Actor, target, damage, false);
			sys.PlaySeDamage(target, false);
			yield return Proc.DirectDamage(Enemy, target, damage, sys);
		}

		/// <summary> ミス時の処理 </summary>
		/// <param name="target">ターゲットのキャラクター</param>
		/// <param name="isShoot">発射時のミス挙動かどうか</param>
		/// <param name="sys">システム</param>
		/// <returns>処理の完了を待つ列挙子</returns>
		protected IEnumerator MissAttack(
			CharacterBase target,
			bool isShoot,
			MainSystem sys)
		{
			sys.Msg.Miss(Enemy);
			// Sleeping targets keep their pose; others go back to walking.
			if (!target.IsStatusSleepFamily())
			{
				target.PlayWalk();
			}
			sys.Play(SoundEffects.EnemyAttackMiss);
			yield return EffectAnim.PopupMiss(target);
		}

		/// <summary> 反射ダメージがあるなら適用 </summary>
		/// <param name="sys">システム</param>
		/// <returns>処理の完了を待つ列挙子</returns>
		protected IEnumerator ReflectDirectDamageIf(MainSystem sys)
		{
			if (IsHit)
			{
				// Reflection uses the full DamageValue, not the amount capped for a metal body.
				yield return Proc.ReflectDirectDamageIf(Actor, Target, new[] { DamageValue }, sys);
			}
		}
	}
}
