/*
 * Fades a canvas group by running a FloatAnimation from its current alpha to the target and
 * writing each animated value back to the group.
 */
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Timeline
{
    public static class CanvasGroupExtensions
    {
        /// <summary>
        /// Animates the group's alpha to the given value over the given seconds.
        /// </summary>
        public static Task FadeAsync(this CanvasGroup group, float alpha, float durationSeconds)
        {
            // The duration is cut to whole milliseconds, so 0.25 seconds gives 250.
            var animation = new FloatAnimation
            {
                From = group.alpha,
                To = alpha,
                Duration = new Duration((int)(durationSeconds * 1000)),
            };
            return animation.StartAsync(() =>
            {
                // Skips the write once Unity has destroyed the group while the animation is still
                // running.
                if (group != null) group.alpha = animation.Value;
            }, CancellationToken.None);
        }
    }
}
