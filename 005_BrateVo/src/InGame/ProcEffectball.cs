/*
 * Base for projectiles thrown by the player. Shoot plays the subclass's sound and the throw
 * animation, then finds the first enemy in the given direction and computes start and end screen
 * positions. It flies a subclass-created object between those positions while the walk animation
 * restores. Only if a target was found does it call the subclass's Hit, passing along the
 * procDamage callback.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using UnityEngine;
using System;

namespace InGame
{
	public abstract class ProcEffectball
	{
		protected abstract IPlayList SeShoot();

		public abstract IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys);

		protected abstract GameObject CreateEffectball(Dir dir);

		protected float GetEffectAngle(Dir dir)
		{
			// Down is 0 degrees and each step adds 45: RightDown 45, Right 90, Up 180, Left 270.
			// An unlisted direction also gives 0.
			switch (dir)
			{
				case Dir.RightDown:
					return 45;

				case Dir.Right:
					return 90;

				case Dir.RightUp:
					return 135;

				case Dir.Up:
					return 180;

				case Dir.LeftUp:
					return 225;

				case Dir.Left:
					return 270;

				case Dir.LeftDown:
					return 315;

				case Dir.Down:
					return 0;
			}
			return 0;
		}
		protected static Line GetEndPositions(Vector3 src, Vector3 dst, Dir dir)
		{
			var offsetSrc = Vector3.zero;
			var offsetDst = Vector3.zero;
			var cs = Config.ActualMapChipSize;
			// Offsets are fractions of the map chip size. With a size of 48 facing Right, the
			// start moves by (33.6, 9.6) and the end moves up 9.6; Up and Down shift only the
			// start.
			switch (dir)
			{
				case Dir.Up:
					offsetSrc = new Vector3(0, cs * 0.8f);
					break;
				case Dir.RightUp:
					offsetSrc = new Vector3(cs * 0.3f, cs * 0.3f);
					offsetDst = new Vector3(0, cs * 0.3f);
					break;
				case Dir.Right:
					offsetSrc = new Vector3(cs * 0.7f, cs * 0.2f);
					offsetDst = new Vector3(0, cs * 0.2f);
					break;
				case Dir.RightDown:
					offsetSrc = new Vector3(cs * 0.4f, -cs * 0.3f);
					offsetDst = new Vector3(0, cs * 0.1f);
					break;
				case Dir.Down:
					offsetSrc = new Vector3(0, -cs * 0.4f);
					break;
				case Dir.LeftDown:
					offsetSrc = new Vector3(-cs * 0.4f, -cs * 0.3f);
					offsetDst = new Vector3(0, cs * 0.1f);
					break;
				case Dir.Left:
					offsetSrc = new Vector3(-cs * 0.7f, cs * 0.2f);
					offsetDst = new Vector3(0, cs * 0.2f);
					break;
				case Dir.LeftUp:
					offsetSrc = new Vector3(-cs * 0.3f, cs * 0.3f);
					offsetDst = new Vector3(0, cs * 0.3f);
					break;
				default:
					break;
			}
			return new Line(src + offsetSrc, dst + offsetDst);
		}
		protected IEnumerator ShootAnimation(Vector3 start, Vector3 end, Dir dir)
		{
			// 一定量の距離を飛ぶにかかる時間
			float duration = start.Distance2D(end) / 650;

			// The duration computed above sets a constant speed of 650 units per second, so a
			// 325-unit flight takes 0.5 seconds.
			var effectball = CreateEffectball(dir);

			yield return CAction.Lerp(duration, start, end, (pos => effectball.transform.position = pos));
			// The projectile object is destroyed as soon as the movement finishes.
			UnityEngine.Object.Destroy(effectball);
		}
		public IEnumerator Shoot(Player player, Dir effectDir, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
		{
			AudioConsumerExtensions.Play(sys, SeShoot());
			player.PlayThrow(player.Dir);
			yield return player.WaitAnimation(7);

			// 効果の当たった先に表示する画像の位置
			Func<Loc, CharacterBase, Vector3> calcDestPosition = (aTargetLoc, aTarget) =>
			{
				// A target that uses four tiles has its origin at the top-left, so its tile
				// position is used instead of its sprite position.
				if (aTarget != null && aTarget.IsQuad)
				{
					// 4タイル使用している物は左上原点になっていて位置が合わない。
					return aTargetLoc.ToPosition();
				}
				// タイルの位置だけで計算すると位置が半歩ずれる
				return aTarget == null ? aTargetLoc.ToPosition() : aTarget.Position;
			};


			// The offsets below follow player.Dir, while the search and the flight use effectDir.
			var findResult = sys.FindFrontEnemy(player.Loc, effectDir);
			var dstPosition = calcDestPosition(findResult.DestinationLoc, findResult.Target);
			var line = GetEndPositions(player.Position, dstPosition, player.Dir);

			var start = line.Start;
			// The end point is clamped onto the screen, so a search that reaches far away still
			// flies to a visible spot.
			var end = start.ClampInScreen(line.End);

			yield return sys.Parallel(player.RestoreWalkAnimation(16), ShootAnimation(start, end, effectDir));
			// Hit runs only after the flight and walk restoration have both finished, and only
			// when a target was found.
			if (findResult.Target != null)
			{
				yield return Hit(player, findResult.Target, procDamage, sys);
			}
		}
	}
}
