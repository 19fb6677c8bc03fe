using UnityEngine;

namespace WelneLio.Timeline.Unity
{
    public static class RectExtensions
    {
        /// <summary>
        /// The nearest point inside the range.
        /// </summary>
        public static Vector2 Clip(this Rect range, Vector2 point)
            => new Vector2(Mathf.Clamp(point.x, range.xMin, range.xMax), Mathf.Clamp(point.y, range.yMin, range.yMax));
    }
}
