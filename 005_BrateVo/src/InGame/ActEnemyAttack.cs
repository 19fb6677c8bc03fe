/*
 * Performs a normal enemy melee attack. Run turns the enemy toward the target and rolls the skill
 * side effect once. It then runs the swing in parallel with the lunge movement, and afterwards
 * applies any reflected damage. StartAttack waits for the attack's hit frame and branches on hit
 * or miss. Each branch runs alongside WaitAttack, which returns the actor to its grid position
 * when the animation ends. _isKeep starts true and is cleared only when Run completes.
 */
using System.Collections;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 敵の攻撃
	/// </summary>
	public class ActEnemyAttack : ActEnemyAttackBase
	{
		bool _isKeep;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="enemy">行動するキャラクター</param>
		/// <param name="target">ターゲットとなるキャラクター</param>
		/// <param name="targetLoc">目標地点</param>
		/// <param name="damage">ダメージ</param>
		public ActEnemyAttack(
			Enemy enemy,
			CharacterBase target,
			Loc targetLoc,
			DirectDamageResult damage)
			: base(enemy, target, targetLoc, damage)
		{
			_isKeep = true;
		}

		/// <summary> プレイヤーが死んでいて行動前ならfalse </summary>
		public override bool IsKeepEvenIfActorDead
		{
			get { return _isKeep; }
		}

		IEnumerator WaitAttack()
		{
			yield return Actor.WaitAnimation(-1);
			Actor.Position = Actor.Loc.ToPosition();
			Actor.PlayWalk();
		}

		IEnumerator HitAttackAndBack(CharacterBase target, MainSystem sys)
		{
			yield return sys.Parallel(HitAttack(target, sys), WaitAttack());
		}

		IEnumerator MissAttackAndBack(CharacterBase target, MainSystem sys)
		{
			yield return sys.Parallel(MissAttack(target, false, sys), WaitAttack());
		}

		IEnumerator StartAttack(bool isApplySideEffect, MainSystem sys)
		{
			sys.Play(SoundEffects.EnemyAttackSwing);
			Actor.PlayAttack();
			yield return Actor.WaitAnimation(Enemy.AnimParams.AttackHitStartFrameNo);

			if (IsHit)
			{
				// X回行動の敵でも2体目以降はターゲットにされなかった時にダメージ処理を行わない
				if (isApplySideEffect)
				{
					yield return sys.Parallel(
						HitAttackAndBack(Target, sys),
						Enemy.Skill.PlaySideEffect(Target, sys));

					yield return Enemy.Skill.ApplySideEffect(Target, sys);
				}
				else
				{
					yield return HitAttackAndBack(Target, sys);
				}
			}
			else
			{
				yield return MissAttackAndBack(Target, sys);
			}
		}

		/// <summary> 実行 </summary>
		/// <param name="sys">システム</param>
		protected override IEnumerator Run(MainSystem sys)
		{
			Actor.TurnAround(Target);
			TurnAroundTargetIfNeeded(Target, Actor, sys);

			// The roll happens before any animation and returns false on a miss, so only the hit
			// branch can apply the side effect.
			bool isApplySideEffect = NeedsApplySideEffect(sys.Random);
			yield return sys.Parallel(StartAttack(isApplySideEffect, sys), StartMoveOnAttack());
			yield return ReflectDirectDamageIf(sys);

			_isKeep = false;
		}
	}
}
