/*
 * Performs a feint attack that deals no damage. The enemy faces the target and plays its attack
 * animation and lunge. At the hit frame the target plays its damage reaction while the actor waits
 * for the animation to end and goes back to where it started. An empty DirectDamageResult is
 * passed in, and ConsumptionActCount is zero.
 */
using BrateVo.DotRike;
using System.Collections;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 敵の攻撃(ダメージ判定無し)
	/// </summary>
	public class ActEnemyAttackPretense : ActEnemyAttackBase
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="enemy">行動するキャラクター</param>
		/// <param name="target">ターゲットとなるキャラクター</param>
		public ActEnemyAttackPretense(
			Enemy enemy,
			CharacterBase target)
			: base(enemy, target, target.Loc, new DirectDamageResult())
		{
		}

		/// <summary> 消費するアクション回数 </summary>
		public override int ConsumptionActCount
		{
			get { return 0; }
		}

		IEnumerator Anim_WaitAttack(Vector3 src)
		{
			while(Actor.IsAnimationRunning())
			{
				yield return null;
			}
			Actor.Position = src;
			Actor.PlayWalk();
		}

		IEnumerator Anim_Attack(MainSystem sys, Vector3 src, WelneLio.Randoms.RandomBase random)
		{
			Actor.PlayAttack();
			yield return Actor.WaitAnimation(Enemy.AnimParams.AttackHitStartFrameNo);
			yield return sys.Parallel(
				Target.ActionDamage(Target.Dir),
				Anim_WaitAttack(src));
		}

		/// <summary> 実行 </summary>
		/// <param name="sys">システム</param>
		protected override IEnumerator Run(MainSystem sys)
		{
			Actor.TurnAround(Target);
			TurnAroundTargetIfNeeded(Target, Actor, sys);
			// Actor.Position is read here, before StartMoveOnAttack moves the actor, so
			// Anim_WaitAttack restores the position from before the lunge.
			yield return sys.Parallel(
				Anim_Attack(sys, Actor.Position, sys.Random),
				StartMoveOnAttack());
		}
	}
}
