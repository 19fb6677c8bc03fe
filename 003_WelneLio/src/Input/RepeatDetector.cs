/*
 * Keeps a bounded history of positions and reports when the latest run of _actionCount positions
 * has already occurred earlier in the history at least _repeatCountThreshold times. Add filters
 * input by the Mode flags, appends the position, runs the pattern search and publishes any match
 * through RepeatDetected before enforcing the size limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reactive.Subjects;

namespace WelneLio.Input
{
    public class RepeatDetector
    {
        [Flags]
        public enum DetectionMode
        {
            None = 0,
            Press = 1 << 0,
            Release = 1 << 1,
        }

        List<Vector2> _history = new List<Vector2>();
        Subject<Vector2[]> _repeatDetected = new Subject<Vector2[]>();
        int? _actionCount;
        int? _repeatCountThreshold;
        /// <summary>
        /// Once the history grows past this size it is emptied, not trimmed, so detection starts
        /// over.
        /// </summary>
        int _historyMax = 30;

        public RepeatDetector.DetectionMode Mode { get; set; } = RepeatDetector.DetectionMode.Press;
        public IEnumerable<Vector2> History { get { return _history; } }
        public IObservable<Vector2[]> RepeatDetected { get { return _repeatDetected; } }

        public void SetRepeatDetectionSetting(int actionCount, int repeatCountThreshold)
        {
            _actionCount = actionCount;
            _repeatCountThreshold = repeatCountThreshold;
        }

        public void SetHistoryMax(int historyMax)
        {
            _historyMax = historyMax;
        }

        public void Clear()
        {
            _history.Clear();
        }

        internal void Add(Vector2 position, RepeatDetector.DetectionMode mode)
        {
            // Input counts when it shares any flag with Mode; a mode of None never does.
            if ((this.Mode & mode) == 0)
            {
                return;
            }
            _history.Add(position);
            var pattern = GetRepeatPattern();
            if (pattern != null)
            {
                _repeatDetected.OnNext(pattern);
            }
            // The size check runs after detection, so with the default of 30 the 31st position can
            // still complete a pattern before the history is emptied.
            if (_history.Count > _historyMax)
            {
                _history.Clear();
            }
        }

        private Vector2[] GetRepeatPattern()
        {
            // Until SetRepeatDetectionSetting is called nothing is detected, and a run shorter
            // than two positions is rejected.
            if (!_actionCount.HasValue || _actionCount < 2 || _repeatCountThreshold < 1)
            {
                return null;
            }
            var targetLast = _history.Count - _actionCount.Value;
            if (targetLast < 0)
            {
                return null;
            }
            var lastAction = _history.Skip(targetLast).ToArray();

            if (lastAction.All(x => x == lastAction.First()))//全部同じ繰り返しは除外
            {
                return null;
            }

            int count = 0;
            // Windows end before the pattern starts, so the pattern itself and a window
            // overlapping it are not counted.
            for (int i = 0; i <= _history.Count - _actionCount * 2; i++)
            {
                if (lastAction.SequenceEqual(History.Skip(i).Take(_actionCount.Value)))
                    count++;
                if (count >= _repeatCountThreshold)
                    return lastAction;
            }
            return null;
        }
    }
}
