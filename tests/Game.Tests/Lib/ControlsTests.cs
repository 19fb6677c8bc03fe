/*
 * Tests for Unity UI controls run under the EngineLoop test harness. Each test resets the loop,
 * builds its objects, drives frames and input through EngineLoop, then checks the outcome in a
 * single tuple assertion. The button test clicks through a gamepad handler. The scroll test steps
 * the Vertical axis and taps Fire1 through a GamePadScroll. The toggle test records what
 * IsOnChanged reports.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Lib
{
    /// <summary>
    /// xUnit runs tests that share a collection one at a time, so these tests do not run alongside
    /// each other while each one calls the static EngineLoop.Reset.
    /// </summary>
    [Collection("Engine")]
    public class ControlsTests
    {
        [Fact]
        public void ACommonButtonClickReachesItsCommandOnlyWhileTheButtonTakesClicks()
        {
            EngineLoop.Reset();
            var button = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CommonButton")).GetComponent<CommonButton>();
            var pad = new GameObject("pad").AddComponent<GamePadController>();
            // Two frames run before the click handler is attached, so both new objects have been
            // through frames before any click arrives.
            EngineLoop.RunFrames(2);
            var clicks = 0;
            // The handler only increments the counter. Its subscription goes into a
            // CompositeDisposable that this test never disposes.
            pad.ClickButtonDown(GamePadController.ButtonType.A, button, new CompositeDisposable(), () => clicks++);
            button.Label = "OK";

            // Click returns true for this first click, and the handler counts it.
            Assert.True(EngineLoop.Click(button.gameObject));
            button.Interactable = false;
            // With Interactable off, this click must not reach the handler, so the count stays at
            // 1.
            EngineLoop.Click(button.gameObject);
            // The label set through Label must show up in the Text under UIButton.
            Assert.Equal(("OK", 1), (button.UIButton.GetComponentInChildren<Text>().text, clicks));
        }

        [Fact]
        public void ThePadMovesACursorOverTheActiveRowsAndAChoosesOne()
        {
            EngineLoop.Reset();
            EngineLoop.ConnectGamePad();
            var pad = new GameObject("pad").AddComponent<GamePadController>();
            var scroll = new GameObject("scroll").AddComponent<ScrollRect>();
            scroll.content = new GameObject("content").AddComponent<RectTransform>();
            for (var i = 0; i < 4; i++) new GameObject("row" + i).transform.SetParent(scroll.content, false);
            // Row 1 is deactivated, so the cursor has an inactive row among the four to deal with.
            scroll.content.GetChild(1).gameObject.SetActive(false);
            EngineLoop.RunFrame();
            var chosen = new List<int>();
            // Putting the GamePadScroll in the CompositeDisposable means the later Dispose call
            // detaches it from the pad.
            var disposables = new CompositeDisposable { new GamePadScroll(pad, scroll, chosen.Add) };

            // A tap is a button press followed by one frame, so the press is handled before the
            // next step.
            void Tap(string button) { EngineLoop.TapButton(button); EngineLoop.RunFrame(); }
            Tap("Fire1");
            // The axis goes to -1 for one frame and then back to 0, so each push down counts as a
            // separate step.
            EngineLoop.SetAxis("Vertical", -1);
            EngineLoop.RunFrame();
            EngineLoop.SetAxis("Vertical", 0);
            EngineLoop.RunFrame();
            Tap("Fire1");
            // After these taps and one step down, only 0 has been chosen, and the view is at the
            // top (1 in ScrollRect's normalized position).
            Assert.Equal(("0", 1f), (string.Join(",", chosen), scroll.verticalNormalizedPosition));

            for (var i = 0; i < 3; i++)
            {
                EngineLoop.SetAxis("Vertical", -1);
                EngineLoop.RunFrame();
                EngineLoop.SetAxis("Vertical", 0);
                EngineLoop.RunFrame();
            }
            Tap("Fire1");
            // Once disposed, the GamePadScroll must not react, so this last tap adds nothing.
            disposables.Dispose();
            Tap("Fire1");
            // The three steps down lead to the second choice, 2, and leave the view at the bottom
            // (0).
            Assert.Equal(("0,2", 0f), (string.Join(",", chosen), scroll.verticalNormalizedPosition));
        }

        [Fact]
        public void ACommonToggleReportsEachChange()
        {
            EngineLoop.Reset();
            var toggle = new GameObject().AddComponent<CommonToggle>();
            var changes = new List<bool>();
            toggle.IsOnChanged.Subscribe(changes.Add);
            // Setting IsOn from code reports True. The click then flips the toggle and reports
            // False.
            toggle.IsOn = true;
            EngineLoop.Click(toggle.gameObject);
            Assert.Equal(("True,False", false), (string.Join(",", changes), toggle.IsOn));
        }
    }
}
