/*
 * Tests input helpers: RepeatDetector, fed through its non-public Add so taps can be scripted;
 * HoldHelper, which tells short clicks from holds by wall-clock time; and CommonView's pointer
 * events, which measure a hold in game time. In the theory, tap letters map to x values ('A' to 0,
 * 'B' to 1), and reported patterns are mapped back the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WelneLio.Input;
using WelneLio.UI.Controls;
using Xunit;
using Mode = WelneLio.Input.RepeatDetector.DetectionMode;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class InputTests
    {
        // Nothing in the game feeds a RepeatDetector; its input method is internal.
        static readonly MethodInfo AddInput = typeof(RepeatDetector).GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Each case taps out a letter sequence, and expected holds the reported two-tap patterns
        /// joined by "|". With threshold 1 a pattern is reported once it has been seen before, so
        /// ABABABA reports from the fourth tap on. Threshold 2 needs two earlier sightings, which
        /// only the last AB has. Repeating one direction reports nothing, and a history of 4 stops
        /// the reports after the fifth tap.
        /// </summary>
        [Theory]
        [InlineData("ABABABA", 1, 30, Mode.Press, "AB|BA|AB|BA")]
        [InlineData("ABABAB", 2, 30, Mode.Press, "AB")]
        [InlineData("AAAAAA", 1, 30, Mode.Press, "")]
        [InlineData("ABABAB", 1, 4, Mode.Press, "AB|BA")]
        [InlineData("ABABAB", 1, 30, Mode.Release, "")]
        public void RepeatDetectorReportsTheLastTapsOnceTheyHaveRecurred(string taps, int threshold, int historyMax, Mode mode, string expected)
        {
            var detector = new RepeatDetector { Mode = mode };
            detector.SetRepeatDetectionSetting(2, threshold);
            detector.SetHistoryMax(historyMax);
            var found = new List<string>();
            detector.RepeatDetected.Subscribe(p => found.Add(string.Concat(p.Select(v => (char)('A' + (int)v.x)))));

            // Every tap is fed as a press, so a detector in Release mode reports nothing.
            foreach (var tap in taps) AddInput.Invoke(detector, new object[] { new Vector2(tap - 'A', 0), Mode.Press });
            Assert.Equal(expected, string.Join("|", found));
        }

        [Fact]
        public void HoldHelperTellsAQuickReleaseFromAHold()
        {
            EngineLoop.Reset();
            var helper = new HoldHelper();
            var events = new List<HoldHelper.EventType>();
            helper.OnEvent.Subscribe(events.Add);

            // A second press replaces the judgement of the first.
            helper.OnPress(true);
            helper.OnPress(true);
            helper.OnPress(false);
            // This gives two events: a ShortClick and the Click for the release.
            Frames.Until(() => events.Count == 2);

            // The hold threshold is wall-clock time (Task.Delay), not frame time.
            helper.OnPress(true);
            // Waits for the Hold event while the press is still held.
            Frames.Until(() => events.Count == 3);
            helper.OnPress(false);
            Frames.Until(() => events.Count == 4);
            // Three more frames confirm that nothing arrives after the release's Click.
            EngineLoop.RunFrames(3);
            Assert.Equal(new[] { HoldHelper.EventType.ShortClick, HoldHelper.EventType.Click, HoldHelper.EventType.Hold, HoldHelper.EventType.Click }, events);
        }

        [Theory]
        [InlineData(10, "ShortClick")]
        [InlineData(20, "Hold")]
        public void CommonViewCountsHalfASecondOfGameTimeAsAHold(int framesHeld, string expected)
        {
            EngineLoop.Reset();
            var view = new GameObject().AddComponent<ItemView>();
            var events = new List<string>();
            view.Press.Subscribe(p => events.Add(p.IsPressed ? "down" : "up"));
            view.ShortClick.Subscribe(_ => events.Add("ShortClick"));
            view.Hold.Subscribe(_ => events.Add("Hold"));
            view.Click.Subscribe(_ => events.Add("Click"));

            EngineLoop.RunFrames(30);
            view.OnPointerDown(null);
            // At 1/30 s a frame, 10 frames is a third of a second, under the half-second hold, and
            // 20 frames is two thirds, over it.
            EngineLoop.RunFrames(framesHeld);
            view.OnPointerUp(null);
            view.OnPointerClick(null);
            // Press and release come first, then the short click or hold, then Click.
            Assert.Equal(new[] { "down", "up", expected, "Click" }, events);
        }
    }
}
