/*
 * Performs a body-slam enemy attack. After the enemy faces the target and the side effect is
 * rolled, the hit or miss presentation is passed to ProcEnemyBodyAttack.Run, followed by any
 * reflected damage. There is no wait-and-return step here. The hit path plays the skill's side
 * effect in parallel with the damage and then applies it. _isKeep stays true until Run has
 * finished.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 体当たり敵の攻撃
	/// </summary>
	public class ActEnemyBodyAttack : ActEnemyAttackBase
	{
		bool _isKeep;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="enemy">行動するキャラクター</param>
		/// <param name="target">ターゲットとなるキャラクター</param>
		/// <param name="targetLoc">目標地点</param>
		/// <param name="damage">ダメージ</param>
		public ActEnemyBodyAttack(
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

		IEnumerator StartAttack(bool isApplySideEffect, MainSystem sys)
		{
			if (isApplySideEffect)
			{
				yield return sys.Parallel(
					HitAttack(Target, sys),
					Enemy.Skill.PlaySideEffect(Target, sys));

				yield return Enemy.Skill.ApplySideEffect(Target, sys);
			}
			else
			{
				yield return HitAttack(Target, sys);
			}
		}

		/// <summary> 実行 </summary>
		/// <param name="sys">システム</param>
		protected override IEnumerator Run(MainSystem sys)
		{
			Actor.TurnAround(Target);
			TurnAroundTargetIfNeeded(Target, Actor, sys);

			bool isApplySideEffect = NeedsApplySideEffect(sys.Random);
			yield return ProcEnemyBodyAttack.Run(
				Enemy,
				Target,
				IsHit ? StartAttack(isApplySideEffect, sys) : MissAttack(Target, true, sys),
				sys);

			yield return ReflectDirectDamageIf(sys);

			_isKeep = false;
		}
	}
}
