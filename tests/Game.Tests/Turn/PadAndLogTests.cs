/*
 * Tests the message log and the on-screen key pad. Each is instantiated from the Resources prefab
 * named after its component type and driven through EngineLoop frames and clicks. The log test
 * checks that messages are shown in turn, that the display keeps only the last three lines and
 * that it later clears itself. The pad test checks that a clicked direction or command is handed
 * out once and then consumed.
 */
using System.Linq;
using BrateVo.DotRike;
using InGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Turn
{
    [Collection("Engine")]
    public class PadAndLogTests
    {
        static T Create<T>() where T : Component
        {
            return Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name)).GetComponent<T>();
        }

        static Text Find(Component root, string name)
        {
            // Searches inactive children too, so a Text that is hidden at the moment is still
            // found.
            return root.GetComponentsInChildren<Text>(true).First(e => e.name == name);
        }

        [Fact]
        public void MessagesComeOneAfterAnotherKeepingTheLastThreeLines()
        {
            EngineLoop.Reset();
            var log = Create<MessageLog>();
            log.Add("a");
            log.Add("b\r\nc");
            log.Add("d");
            Assert.True(log.HasNextMessage);

            EngineLoop.RunFrames(30);
            Assert.False(log.HasNextMessage);
            // "a" has been pushed out by the three lines after it, and the CRLF in the second
            // message became a line break.
            Assert.Equal("b\nc\nd", Find(log, "_text").text);
            // History keeps each message as its own entry of lines, so "b\r\nc" stays a single
            // entry of two lines.
            Assert.Equal(new[] { "a", "b,c", "d" }, log.History.Select(e => string.Join(",", e)));

            EngineLoop.RunFrames(150);
            Assert.Equal(string.Empty, Find(log, "_text").text);
        }

        [Fact]
        public void ThePadGivesClickedDirectionsAndCommandsOnce()
        {
            EngineLoop.Reset();
            var pad = Create<KeyPad>();
            EngineLoop.RunFrame();
            EngineLoop.Click(pad.GetComponentsInChildren<Button>(true).First(e => e.name == "_upRightButton").gameObject);
            EngineLoop.Click(pad.GetComponentsInChildren<Button>(true).First(e => e.name == "_attackButton").gameObject);

            Dir dir;
            Assert.True(pad.TryGetDirection(out dir));
            Assert.Equal(Dir.NE, dir);
            // Reading the direction consumes it, so a second read finds none.
            Assert.False(pad.TryGetDirection(out dir));
            Assert.Equal(KeyPad.Command.Attack, pad.TakeCommand());
            Assert.Equal(KeyPad.Command.None, pad.TakeCommand());

            EngineLoop.TapButton("Fire3");
            EngineLoop.RunFrame();
            pad.StartNavigationItemButton(false);
            Assert.Equal(TermDefinition.KeyPad.NavigationItem, Find(pad, "_itemNavigationText").text);
            pad.Clear();
            Assert.Equal(KeyPad.Command.None, pad.TakeCommand());
        }
    }
}
