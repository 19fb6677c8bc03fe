using System;
using System.Collections;
using System.Threading;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Reusable animation coroutines. Each advances by Time.deltaTime once a frame and ends on the
    /// exact end value.
    /// </summary>
    public static class CAction
    {
        private const float ArrowSpeed = 1200f;

        public static IEnumerator Lerp(float duration, float from, float to, Action<float> setter)
        {
            return Run(duration, t => setter(Mathf.Lerp(from, to, t)));
        }

        public static IEnumerator Lerp(float duration, Vector3 from, Vector3 to, Action<Vector3> setter)
        {
            return Run(duration, t => setter(Vector3.Lerp(from, to, t)));
        }

        public static IEnumerator Ease(EaseType easeType, float duration, Vector3 from, Vector3 to, Action<Vector3> setter)
        {
            return Run(duration, t => setter(Vector3.LerpUnclamped(from, to, EaseValue(easeType, t))));
        }

        public static IEnumerator Move(CharacterBase character, float duration, Vector3 dst)
        {
            return Lerp(duration, character.Position, dst, p => character.Position = p);
        }

        public static IEnumerator MoveWithEase(CharacterBase character, float duration, Vector3 dst, EaseType ease)
        {
            return Ease(ease, duration, character.Position, dst, p => character.Position = p);
        }

        /// <summary>
        /// Walks a character from one cell to another at the walking speed per cell, the camera
        /// following the player; a cancelled token stops the walk where it is.
        /// </summary>
        public static IEnumerator MoveCharacterWithSyncCamera(CharacterBase character, Loc from, Loc to, CancellationToken ct = default(CancellationToken))
        {
            var player = character as Player;
            var src = from.ToPosition();
            var dst = to.ToPosition();
            var duration = Config.GetWalkingDuration(WalkingMode.Walking) * Math.Max(1, from.ChebyshevDistance(to));
            character.PlayWalk(from.Toward(to));
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                if (ct.IsCancellationRequested)
                    yield break;
                character.Position = Vector3.Lerp(src, dst, elapsed / duration);
                if (player != null)
                    player.SyncCameraPosition();
                yield return null;
            }
            character.UpdateLoc(to);
        }

        /// <summary>
        /// Shakes the camera by up to 5 dots each frame, then puts it back.
        /// </summary>
        public static IEnumerator QuakeScreen(float duration)
        {
            var camera = Camera.main.transform;
            var origin = camera.position;
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                camera.position = origin + new Vector3(Utils.Dot2Size(Utils.TemporaryRandom(11) - 5), Utils.Dot2Size(Utils.TemporaryRandom(11) - 5));
                yield return null;
            }
            camera.position = origin;
        }

        /// <summary>
        /// An arrow sprite pointing along dir flies from src to dst and is removed on arrival.
        /// </summary>
        public static IEnumerator ShootArrow(Vector3 src, Vector3 dst, Dir dir, int arrowImageId)
        {
            var arrow = UnityUtils.Create(BundlePath.GetArrow(arrowImageId), LayerManager.GetLayer("Map Layer"));
            arrow.transform.rotation = Quaternion.Euler(0f, 0f, -45f * (int)dir);
            yield return Lerp(Utils.Distance2D(src, dst) / ArrowSpeed, src, dst, p => arrow.transform.position = p);
            UnityEngine.Object.Destroy(arrow);
        }

        /// <summary>
        /// A defeated enemy flashes white and fades away.
        /// </summary>
        public static IEnumerator DeadEnemy(Enemy enemy)
        {
            yield return enemy.FadeWhite(0.2f);
            yield return Lerp(0.3f, 1f, 0f, enemy.SetAlpha);
            enemy.Visible = false;
        }

        private static IEnumerator Run(float duration, Action<float> step)
        {
            for (var elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                step(elapsed / duration);
                yield return null;
            }
            step(1f);
        }

        /// <summary>
        /// Penner's easing curves. The members go in, out, in-out per curve, and the out and in-out
        /// forms are made from the in form.
        /// </summary>
        internal static float EaseValue(EaseType easeType, float t)
        {
            var curve = (int)easeType / 3;
            switch ((int)easeType % 3)
            {
                case 0:
                    return EaseIn(curve, t);
                case 1:
                    return 1f - EaseIn(curve, 1f - t);
                default:
                    return t < 0.5f ? EaseIn(curve, 2f * t) / 2f : 1f - EaseIn(curve, 2f - 2f * t) / 2f;
            }
        }

        private static float EaseIn(int curve, float t)
        {
            switch (curve)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    return Mathf.Pow(t, curve + 2);
                case 4:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 5:
                    return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case 6:
                    return 1f - Mathf.Sqrt(1f - t * t);
                case 7:
                    return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * (2f * Mathf.PI / 3f));
                case 8:
                    return 2.70158f * t * t * t - 1.70158f * t * t;
                default:
                    return 1f - BounceOut(1f - t);
            }
        }

        private static float BounceOut(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
                return n * t * t;
            if (t < 2f / d)
                return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d)
                return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
