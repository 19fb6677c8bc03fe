using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Helpers of the dungeon: random rolls, map grids, quad fronts, and the sizes and screen
    /// area of the view (one dot is Config.SpriteStudioScale world units).
    /// </summary>
    public static class Utils
    {
        const int ViewRows = 16;

        static readonly System.Random _temporaryRandom = new System.Random();

        /// <summary>
        /// A percent roll: true with probability percent/100 (0 or less never, 100 or more always).
        /// </summary>
        public static bool IsFire(int percent, RandomBase random)
        {
            return random.Next(100) < percent;
        }

        /// <summary>
        /// A roll per ten thousand.
        /// </summary>
        public static bool IsFirePermyriad(int permyriad, RandomBase random)
        {
            return random.Next(10000) < permyriad;
        }

        /// <summary>
        /// A value from min to max, both included.
        /// </summary>
        public static int RandomRange(int min, int max, RandomBase random)
        {
            return random.Next(min, max + 1);
        }

        /// <summary>
        /// 0 to n-1 from a generator of its own, for looks only: it leaves the game's random
        /// sequence (and so replays) untouched.
        /// </summary>
        public static int TemporaryRandom(int n)
        {
            return _temporaryRandom.Next(n);
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Sq(float value)
        {
            return value * value;
        }

        /// <summary>
        /// Indexes drawn n times, with replacement, by the weights.
        /// </summary>
        public static int[] SampleWithProbability(int n, int[] weights, RandomBase random)
        {
            return Enumerable.Range(0, n).Select(_ => GameUtils.ChooseWithProbability(weights, random)).ToArray();
        }

        /// <summary>
        /// One of the candidates at random; null when there are none.
        /// </summary>
        public static int? ChooseWithCandidates(IEnumerable<int> candidates, RandomBase random)
        {
            var array = candidates.ToArray();
            return array.Length == 0 ? (int?)null : array[random.Next(array.Length)];
        }

        /// <summary>
        /// Rolls 0..99 against the running total of the percents: true with the index reached,
        /// false when the roll passes them all (percents summing under 100 leave room for that).
        /// </summary>
        public static bool ChooseWithPercent(int[] percents, RandomBase random, out int result)
        {
            var roll = random.Next(100);
            var sum = 0;
            for (var i = 0; i < percents.Length; i++)
            {
                sum += percents[i];
                if (roll < sum)
                {
                    result = i;
                    return true;
                }
            }
            result = -1;
            return false;
        }

        /// <summary>
        /// The cells of locs found in neither of the other two sequences.
        /// </summary>
        public static Loc[] ExceptWith(IEnumerable<Loc> locs, IEnumerable<Loc> exclusions1, IEnumerable<Loc> exclusions2)
        {
            var excluded = new HashSet<Loc>(exclusions1.Concat(exclusions2));
            return locs.Where(e => !excluded.Contains(e)).ToArray();
        }

        /// <summary>
        /// Cuts the rows and columns of blank or wall cells off the four edges of a map; Item2 is
        /// the cell of the old map where the trimmed one starts.
        /// </summary>
        public static Tuple<char[,], Loc> TrimMargin(char[,] map)
        {
            Func<char, bool> isContent = c => c != MapChar.None && c != '\0' && c != MapChar.Wall;
            int rows = map.GetLength(0), cols = map.GetLength(1);
            int top = rows, bottom = -1, left = cols, right = -1;
            for (var r = 0; r < rows; r++)
            {
                for (var c = 0; c < cols; c++)
                {
                    if (!isContent(map[r, c])) continue;
                    top = Math.Min(top, r);
                    bottom = Math.Max(bottom, r);
                    left = Math.Min(left, c);
                    right = Math.Max(right, c);
                }
            }
            if (bottom < 0)
            {
                return Tuple.Create(new char[0, 0], Loc.Zero);
            }
            var trimmed = new char[bottom - top + 1, right - left + 1];
            for (var r = top; r <= bottom; r++)
            {
                for (var c = left; c <= right; c++)
                {
                    trimmed[r - top, c - left] = map[r, c];
                }
            }
            return Tuple.Create(trimmed, new Loc(top, left));
        }

        /// <summary>
        /// The map inside a wall margin: left and top cells before it, as many after it.
        /// </summary>
        public static char[,] WithMargin(char[,] map, int left, int top)
        {
            int rows = map.GetLength(0), cols = map.GetLength(1);
            var result = new char[rows + top * 2, cols + left * 2];
            for (var r = 0; r < result.GetLength(0); r++)
            {
                for (var c = 0; c < result.GetLength(1); c++)
                {
                    var inside = r >= top && r < top + rows && c >= left && c < left + cols;
                    result[r, c] = inside ? map[r - top, c - left] : MapChar.Wall;
                }
            }
            return result;
        }

        /// <summary>
        /// For a quad (2x2) unit anchored at quadLoc facing targetLoc: its own cells on the facing
        /// side (two straight ahead, three on a diagonal) and the facing.
        /// </summary>
        public static Tuple<Loc[], Dir> CalcFrontQuad(Loc quadLoc, Loc targetLoc)
        {
            var quad = quadLoc.Quad();
            var dir = targetLoc.NearestLoc(quad).Toward(targetLoc);
            var front = quad.Where(e => !quad.Contains(e.Forward(dir))).ToArray();
            return Tuple.Create(front, dir);
        }

        /// <summary>
        /// Metal slimes take at most 1 damage from most attacks.
        /// </summary>
        public static bool IsMetalBody(this CharacterBase character)
        {
            var enemy = character as Enemy;
            return enemy != null && (enemy.ImageId == EnemyImageId.MetalSlime || enemy.IsMetalKingSlime);
        }

        /// <summary>
        /// A target that is awake turns to face whoever acts on it.
        /// </summary>
        public static void TurnAroundTargetIfNeeded(CharacterBase target, CharacterBase actor, MainSystem sys)
        {
            if (actor == null || target == null || ReferenceEquals(target, actor) || target.Hp <= 0)
            {
                return;
            }
            if (target.IsStatusSleepFamily() || target.IsStatus(StatusType.Paralysis))
            {
                return;
            }
            target.TurnAround(actor);
        }

        /// <summary>
        /// The master value of a blast's damage kind; unknown values count as no damage.
        /// </summary>
        public static BlastDamageType ConvertBlastDamageType(int value)
        {
            return Enum.IsDefined(typeof(BlastDamageType), value) ? (BlastDamageType)value : BlastDamageType.None;
        }

        /// <summary>
        /// Runs action after delay seconds.
        /// </summary>
        public static IEnumerator DelayThen(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Runs the routine made by action after delay seconds.
        /// </summary>
        public static IEnumerator DelayThen(float delay, Func<IEnumerator> action)
        {
            yield return new WaitForSeconds(delay);
            yield return action();
        }

        /// <summary>
        /// The decimal digits of a non-negative value, most significant first.
        /// </summary>
        public static int[] Digits(int value)
        {
            return Math.Max(0, value).ToString().Select(c => c - '0').ToArray();
        }

        public static float Dot2Size(int dots)
        {
            return dots * Config.SpriteStudioScale;
        }

        /// <summary>
        /// The world size of an asset drawn pixels wide at one dot a pixel.
        /// </summary>
        public static float CalcActualSize(int pixels)
        {
            return Dot2Size(pixels);
        }

        public static float CalcMapChipScaleFactor()
        {
            return Config.SpriteStudioScale;
        }

        public static Vector3 GetMapChipScale()
        {
            return new Vector3(CalcMapChipScaleFactor(), CalcMapChipScaleFactor(), 1f);
        }

        public static Vector3 GetSpriteStudioScale()
        {
            return new Vector3(Config.SpriteStudioScale, Config.SpriteStudioScale, 1f);
        }

        /// <summary>
        /// The camera sits two chips below the player, so the player stands above the key pad.
        /// </summary>
        public static float GetCameraOffsetY()
        {
            return -2f * Config.ActualMapChipSize;
        }

        public static Vector3 SubstituteZ(this Vector3 position, float z)
        {
            return new Vector3(position.x, position.y, z);
        }

        /// <summary>
        /// The point t (0..1) of the way from src to dst, at depth z.
        /// </summary>
        public static Vector3 Lerp(Vector3 src, Vector3 dst, float t, float z)
        {
            return SubstituteZ(Vector3.Lerp(src, dst, t), z);
        }

        public static float Distance2D(this Vector3 a, Vector3 b)
        {
            return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }

        /// <summary>
        /// Half the view's diagonal: the view shows 16 rows of chips, as wide as the screen's
        /// aspect allows, around the camera.
        /// </summary>
        public static float GameScreenRadius()
        {
            var half = HalfScreenSize();
            return Mathf.Sqrt(half.x * half.x + half.y * half.y);
        }

        public static bool InScreen(CharacterBase character, MainSystem sys)
        {
            var d = character.Position - ScreenCenter();
            var half = HalfScreenSize();
            return Mathf.Abs(d.x) <= half.x && Mathf.Abs(d.y) <= half.y;
        }

        /// <summary>
        /// point moved back along the line from inside until it lies in the view.
        /// </summary>
        public static Vector3 ClampInScreen(this Vector3 inside, Vector3 point)
        {
            var center = ScreenCenter();
            var half = HalfScreenSize();
            var t = 1f;
            var d = point - inside;
            if (d.x != 0f)
            {
                t = Mathf.Min(t, Mathf.Max(0f, ((d.x > 0f ? center.x + half.x : center.x - half.x) - inside.x) / d.x));
            }
            if (d.y != 0f)
            {
                t = Mathf.Min(t, Mathf.Max(0f, ((d.y > 0f ? center.y + half.y : center.y - half.y) - inside.y) / d.y));
            }
            return SubstituteZ(inside + d * t, point.z);
        }

        static Vector3 ScreenCenter()
        {
            var camera = Camera.main;
            return camera != null ? camera.transform.position : Vector3.zero;
        }

        static Vector2 HalfScreenSize()
        {
            var height = ViewRows * Config.ActualMapChipSize;
            var width = height * Screen.width / Screen.height;
            return new Vector2(width / 2f, height / 2f);
        }
    }
}
