/*
 * StartAsync sets Value to From and runs the passes as a TaskHelper coroutine, whose task ends
 * after the last repeat or is cancelled through ct. Each frame a pass eases the elapsed share of
 * Duration and lets the subclass's Interpolate set Value before onTick.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Moves a value from From to To over Duration, one step a frame, calling onTick after each
    /// step. With AutoReverse it then goes back; RepeatBehavior says how often it all runs.
    /// </summary>
    public abstract class AnimationBase<T>
    {
        public Duration Duration { get; set; }
        public T From { get; set; }
        public T To { get; set; }
        public EasingFunctionBase EasingFunction { get; set; }
        public bool AutoReverse { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; } = RepeatBehavior.Once;
        public T Value { get; private set; }

        protected abstract T Interpolate(T from, T to, float progress);

        public Task StartAsync(Action onTick, CancellationToken ct)
        {
            Value = From;
            return TaskHelper.StartCoroutine(Run(onTick), ct);
        }

        IEnumerator Run(Action onTick)
        {
            // With a Count of zero nothing runs and Value stays at From.
            for (var i = 0; i < RepeatBehavior.Count; i++)
            {
                yield return Pass(From, To, onTick);
                if (AutoReverse) yield return Pass(To, From, onTick);
            }
        }

        IEnumerator Pass(T from, T to, Action onTick)
        {
            var seconds = (float)Duration.TimeSpan.TotalSeconds;
            var elapsed = 0f;
            while (true)
            {
                // A zero or negative duration jumps to the end; 0.3 s elapsed of 0.5 s gives t =
                // 0.6.
                var t = seconds <= 0 ? 1f : Mathf.Clamp01(elapsed / seconds);
                var eased = EasingFunction == null ? t : (float)EasingFunction.Ease(t);
                Value = Interpolate(from, to, eased);
                onTick?.Invoke();
                // The clamped end value is ticked once before the pass stops, even if the last
                // frame overshoots.
                if (t >= 1f) yield break;
                yield return null;
                elapsed += Time.deltaTime;
            }
        }
    }
}
