/*
 * Animates a ScrollRect's content to a target anchored position with a quadratic ease-out after an
 * optional delay; the short overload forwards to the full one without a cancellation token.
 */
using UnityEngine;
using System.Threading.Tasks;
using System.Threading;
using WelneLio.Timeline.Unity;
using WelneLio.Timeline;

namespace WelneLio.Support.Unity
{
	public static partial class uGUIExtensions
	{
		public static Task ScrollAsync(
			this UnityEngine.UI.ScrollRect scroll,
			Vector2 to,
			int duration,
			Vector2? offset = null,
			Rect? range = null)
			=> ScrollAsync(scroll, to, duration, CancellationToken.None, offset, range);

		public static async Task ScrollAsync(
			this UnityEngine.UI.ScrollRect scroll,
			Vector2 to,
			int duration,
			CancellationToken ct,
			Vector2? offset = null,
			Rect? range = null,
			int? delay = null)
		{
			// Zeroing velocity stops inertial scrolling so it does not move the content alongside
			// the animation.
			scroll.velocity = Vector2.zero;
			if (delay.HasValue)
			{
				await Task.Delay(delay.Value, ct).ConfigureAwait(true);
			}
			// Cancellation before the animation starts returns quietly, while cancellation during
			// the delay throws from Task.Delay and cancellation seen after the animation throws at
			// the end.
			if (ct.IsCancellationRequested)
			{
				return;
			}
			var from = scroll.content.anchoredPosition;
			// The offset is added before range is applied, so the shifted target is what gets
			// clipped.
			if(offset != null)
				to += offset.Value;
			if (range != null)
				to = range.Value.Clip(to);
			var anim = new Vector3Animation() { 
				From = from,
				To = to,
				Duration = new Duration(duration),
				EasingFunction = new QuadraticEase() {
					Mode = EasingMode.EaseOut
				},
			};
			await anim.StartAsync(() =>
			{
				// The content may be gone while the animation runs, so each step checks it.
				if (scroll.content != null)
				{
					scroll.content.anchoredPosition = anim.Value;
				}
			}, ct).ConfigureAwait(true);
			ct.ThrowIfCancellationRequested();
		}
	}
}
