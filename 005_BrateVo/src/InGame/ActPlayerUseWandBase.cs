/*
 * Plays the wand-use sequence shared by wand acts. UseWandInternal swings the wand. An empty wand
 * (Value 0) only restores the walk pose. Otherwise one charge is spent, and a star flies toward
 * the found target or location while the pose is restored in parallel, and then the hit is
 * applied. A target with magic reflection sends a second star back, and the hit lands on the
 * player. Each star spawns trailing sub stars that run as separate coroutines on the MainSystem.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using Library_SpriteStudio;
using UnityEngine;

namespace InGame
{
	public abstract class ActPlayerUseWandBase : ActPlayerUseItemBase
	{
		/// <summary>
		/// Target and destination found at construction; they are read only when the wand fires.
		/// </summary>
		private FindFrontResult _findResult;

		protected ActPlayerUseWandBase(Player player, DungeonItem wandItem, FindFrontResult findResult)
			: base(player)
		{
			Assert.IsTrue(wandItem.IsWand);

			_findResult = findResult;
			WandItem = wandItem;
		}

		protected DungeonItem WandItem
		{
			get;
			private set;
		}

		private bool IsReflectMagic(CharacterBase target)
		{
			if (target == null)
				return false;

			var isReflect = target.HasAbility(AbilityType.MagicReflection);
			// A MagicalAttack status on the target cancels its MagicReflection ability.
			return isReflect && !target.IsStatus(StatusType.MagicalAttack);
		}

		private IEnumerator Anim_Swing(Vector3 actorDest)
		{
			// Moves the player to the attack Z position; Anim_RestoreWalk later puts it back at
			// actorSource.
			Player.Position = actorDest;

			Player.PlayWand(Player.Dir);
			yield return Player.WaitAnimation(CharacterAnimation.Attack);
		}

		private IEnumerator Anim_RestoreWalk(Vector3 actorSource, Action onSwingingAnimationFinished)
		{
			// Waits for the swing animation to end, then restores the original position and walk
			// pose, and only then invokes the callback.
			while (Player.IsAnimationRunning())
			{
				yield return null;
			}

			Player.Position = actorSource;
			Player.PlayWalk();

			onSwingingAnimationFinished();
		}

		/// <summary>
		/// Moves a sub star linearly and stops early once it passes the main star's destination.
		/// Diagonal and vertical travel check only y, and horizontal travel only x. A positive row
		/// delta moves down the screen, so it stops when y falls to magicDst.y. The sub star is
		/// destroyed in either case.
		/// </summary>
		private IEnumerator PlayMovingSubStar(
			GameObject subStar, Vector3 src, Vector3 dst, float duration, Loc delta, Vector3 magicDst)
		{
			int drow = delta.Row;
			int dcol = delta.Col;

			var subStarPositionZ = subStar.transform.position.z;

			float elapsed = 0.0f;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;

				float t = elapsed / duration;
				float x = Mathf.Lerp(src.x, dst.x, t);
				float y = Mathf.Lerp(src.y, dst.y, t);

				subStar.transform.position = new Vector3(x, y, subStarPositionZ);

				if (drow != 0 && dcol != 0)
				{
					if (drow > 0 && y <= magicDst.y)
						break;

					if (drow < 0 && y >= magicDst.y)
						break;
				}
				else if (drow != 0)
				{
					if (drow > 0 && y <= magicDst.y)
						break;

					if (drow < 0 && y >= magicDst.y)
						break;
				}
				else if (dcol != 0)
				{
					if (dcol > 0 && x >= magicDst.x)
						break;

					if (dcol < 0 && x <= magicDst.x)
						break;
				}

				yield return null;
			}

			UnityEngine.Object.Destroy(subStar);
		}

		/// <summary>
		/// Flies the main star from src to dst. Every span seconds it spawns a sub star that drifts
		/// forward with a random sideways offset. Sub stars run on sys and keep going after the
		/// main star is destroyed.
		/// </summary>
		private IEnumerator PlayMovingStarWithSub(Dir forwardDir,
			Vector3 src, Vector3 dst, float starPositionZ, MainSystem sys)
		{
			var starPrefab = AssetBundleAssetLoader.Load<GameObject>("SpriteStudio/effect_specials/Prefab/effect_shootingmagic");
			Assert.IsNotNull(starPrefab);

			Func<float, GameObject> createStar = (positionZ) =>
			{
				var star_ = UnityEngine.Object.Instantiate(starPrefab) as GameObject;
				star_.transform.SetParent(Global.SpriteStudioView);
				star_.transform.localScale = Utils.GetSpriteStudioScale();

				var position = star_.transform.position;
				star_.transform.position = Utils.SubstituteZ(position, positionZ);

				return star_;
			};

			var star = createStar(starPositionZ);

			var subStarAnimationNo = Utility.Parts.RootGetChild(star).IndexGetAnimation("kirakira_2");

			float distance = (float)Math.Sqrt(Utils.Sq(src.x - dst.x) + Utils.Sq(src.y - dst.y));
			// Duration scales with distance: one map chip gives 40 dots, and 0.0167 * 40 / 2.8 ≈
			// 0.24 s.
			float dots = 40f * distance / Config.ActualMapChipSize;
			float duration = 0.0167f * dots / 2.8f;

			var delta = forwardDir.Delta();

			// Sub star init.
			var subSpeed = distance / duration / 3;
			// Sub stars move at a third of the main star's speed for about half a second, and one
			// is spawned about every 0.1 s.
			var subDuration = 0.501f;
			var span = 0.1002f;

			var subTimeAccumulator = 0.0f;
			float elapsed = 0.0f;

			var subStarPositionZ = starPositionZ + 0.01f;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				subTimeAccumulator += Time.deltaTime;

				if (subTimeAccumulator >= span)
				{
					// Subtracting span rather than resetting to zero keeps the spawn cadence even
					// when frame times vary.
					subTimeAccumulator -= span;
					var subStar = createStar(subStarPositionZ);

					var subStarRoot = Library_SpriteStudio.Utility.Parts.RootGetChild(subStar);
					subStarRoot.AnimationPlay(
						subStarAnimationNo,
						1,
						-1,
						0,
						Script_SpriteStudio_Root.PlayStyle.NO_CHANGE,
						string.Empty,
						int.MinValue,
						string.Empty,
						int.MaxValue);

					var subSrc = star.transform.position;
					var subDst = new Vector3(
						subSrc.x + delta.Col * subSpeed * subDuration,
						subSrc.y + -delta.Row * subSpeed * subDuration,
						subStar.transform.position.z);

					// The random offset is applied across the direction of travel: x for vertical
					// travel, y for horizontal travel, and along a 45 or 135 degree axis for
					// diagonals.
					var alpha = Utils.Dot2Size(Utils.TemporaryRandom(11) - 5);
					if (delta.Row != 0 && delta.Col != 0)
					{
						if (alpha != 0)
						{
							var angle = ((delta.Row * delta.Col > 0) ? 45 : 135) * Mathf.Deg2Rad;
							var alphaX = alpha * Mathf.Cos(angle);
							var alphaY = alpha * Mathf.Sin(angle);

							subSrc += new Vector3(alphaX, alphaY, 0);
							subDst += new Vector3(alphaX, alphaY, 0);
						}
					}
					else if (delta.Row != 0)
					{
						subSrc.x += alpha;
						subDst.x += alpha;
					}
					else if (delta.Col != 0)
					{
						subSrc.y += alpha;
						subDst.y += alpha;
					}

					sys.StartCoroutine(PlayMovingSubStar(subStar, subSrc, subDst, subDuration, delta, dst));
				}

				star.transform.position = Utils.Lerp(src, dst, elapsed / duration, starPositionZ);

				yield return null;
			}

			UnityEngine.Object.Destroy(star);
		}

		/// <summary>
		/// Offset added to both ends of the star path for each facing; any direction not listed
		/// yields zero.
		/// </summary>
		private Vector3 GetWandStarEffectOffset(Dir dir)
		{
			int offsetX = 0;
			int offsetY = 0;
			switch (dir)
			{
				case Dir.Front:
					offsetX = -8;
					offsetY = -28;
					break;
				case Dir.Right:
					offsetX = 30;
					offsetY = -10;
					break;
				case Dir.Left:
					offsetX = -32;
					offsetY = -6;
					break;
				case Dir.BottomRight:
					offsetX = 16;
					offsetY = -26;
					break;
				case Dir.BottomLeft:
					offsetX = -27;
					offsetY = -19;
					break;
				case Dir.Back:
					offsetX = 7;
					offsetY = 17;
					break;
				case Dir.TopRight:
					offsetX = 24;
					offsetY = 7;
					break;
				case Dir.TopLeft:
					offsetX = -16;
					offsetY = 13;
					break;
			}
			return new Vector3(offsetX, offsetY);
		}

		private Vector3 GetEffectHitPosition(CharacterBase target, Loc targetLoc)
		{
			// With no target or an IsQuad target, the hit point is the tile's stand position;
			// otherwise it is the character's actual position.
			return target == null || target.IsQuad
				? targetLoc.ToPosition() + Config.GetCharacterStandPositionOffset()
					: target.ActualPosition;
		}

		protected IEnumerator UseWandInternal(Action onSwingingAnimationFinished, MainSystem sys)
		{
			Vector3 actorSrc = Actor.Position;
			Vector3 actorDst = Utils.SubstituteZ(actorSrc, CharacterUtils.GetAttackPositionZ(Actor));

			sys.Msg.UseItem(WandItem);
			sys.Play(SoundEffects.PlayerWaveWand);

			Player.ClearSealing(WandItem.Type.ToSealType());

			yield return Anim_Swing(actorDst);

			// A wand with no charges swings without any effect.
			if (WandItem.Value == 0)
			{
				yield return Anim_RestoreWalk(actorSrc, onSwingingAnimationFinished);
			}
			else
			{
				sys.Play(SoundEffects.PlayerWand);

				// Captured before the charge is spent and passed to RevealUnidentifiedItem later.
				string itemOldTrueName = WandItem.TrueName;
				WandItem.DecreaseValue(1);

				CharacterBase target = _findResult.Target;
				Loc targetLoc = _findResult.DestinationLoc;

				var starOffset = GetWandStarEffectOffset(Player.Dir);

				Vector3 src = Player.ActualPosition;
				Vector3 srcWithOffset = src + starOffset;

				Vector3 dst = GetEffectHitPosition(target, targetLoc);
				Vector3 dstWithOffset = dst + starOffset;

				Loc delta = Player.Dir.Delta();

				// The offset destination is pulled back onto the travel line. Straight moves reset
				// the axis coordinate to the hit point, and diagonal moves step back along the
				// diagonal by the larger offset component. The result is then kept on screen.
				var clampedDst = dstWithOffset;
				if (delta.Row != 0 && delta.Col != 0)
				{
					float dc = delta.Col;
					float dr = -delta.Row;
					float alpha = Math.Max(
						Math.Abs(dstWithOffset.x - dst.x),
						Math.Abs(dstWithOffset.y - dst.y));

					clampedDst.x -= alpha * dc;
					clampedDst.y -= alpha * dr;
				}
				else if (delta.Row != 0)
				{
					clampedDst.y = dst.y;
				}
				else if (delta.Col != 0)
				{
					clampedDst.x = dst.x;
				}
				clampedDst = Utils.ClampInScreen(srcWithOffset, clampedDst);

				Dir forwardDir = Player.Loc.Toward(targetLoc);

				var isReflectMagic = IsReflectMagic(target);

				var mainStarPositionZ = 0.0f;
				// The same Z is reused for the reflected star.
				if (isReflectMagic)
				{
					switch (forwardDir)
					{
						case Dir.Front:
						case Dir.BottomLeft:
						case Dir.BottomRight:
							mainStarPositionZ = target.PositionZ + 0.01f;	// Editor上の画像より目前に表示させたいためオフセット。
							break;
					}
				}

				// The walk restore and the star flight run together; the swing-finished callback
				// fires as soon as the pose resets.
				yield return sys.Parallel(
					Anim_RestoreWalk(actorSrc, onSwingingAnimationFinished),
					PlayMovingStarWithSub(forwardDir, srcWithOffset, clampedDst, mainStarPositionZ, sys)
				);

				if (target == null)
				{
					// No character was found, so the wand hits the destination location.
					yield return WandItem.Hit(Player, targetLoc, sys);
				}
				else
				{
					var hittingTarget = target;

					if (isReflectMagic)
					{
						// The hit now lands on the player. The target plays its skill animation
						// while a star flies back, starting 0.3 s later.
						hittingTarget = Player;
						sys.Play(SoundEffects.EnemyMagicReflection);

						var srcReflection = GetEffectHitPosition(target, targetLoc);
						var dstReflection = Player.ActualPosition;
						srcReflection = Utils.ClampInScreen(dstReflection, srcReflection);

						var reflectionDir = forwardDir.Opposite();

						yield return sys.Parallel(
							target.ActionSkill(reflectionDir),
							Utils.DelayThen(
								0.3f,
								() => PlayMovingStarWithSub(
									reflectionDir, srcReflection, dstReflection, mainStarPositionZ, sys))
						);
					}

					if (WandItem.ShouldDisplayWandHitEffect)
					{
						sys.Play(SoundEffects.PlayerMagicalAttack);
						yield return SSEffect.HitMagic(hittingTarget.ActualPosition);
					}

					// Identify.
					if (WandItem.IsUnidentified)
					{
						RevealUnidentifiedItem(WandItem, ItemIdentificationState.Unknown, itemOldTrueName, sys);
					}

					yield return WandItem.Hit(Player, hittingTarget, sys);
				}
			}
		}
	}
}
