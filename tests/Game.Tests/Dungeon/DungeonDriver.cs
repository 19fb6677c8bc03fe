using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using Game.Tests.Jobs;
using InGame;
using TaskNavigation.Navigatables.Dialogs;

namespace Game.Tests.DungeonRun
{
    /// <summary>
    /// Plays a run as a player of the start does: the clicks from the title to the first floor,
    /// steps on the key pad toward a cell (fighting the enemies met on the way), the stairs.
    /// </summary>
    public static class DungeonDriver
    {
        /// <summary>The key pad's direction buttons, by Dir (N, NE, E, SE, S, SW, W, NW).</summary>
        static readonly string[] PadButtons = { "_upButton", "_upRightButton", "_rightButton", "_downRightButton", "_downButton", "_downLeftButton", "_leftButton", "_upLeftButton" };

        /// <summary>
        /// The newest dungeon page's (a page the navigation has left stays in the tests' host).
        /// </summary>
        public static MainSystem System => UnityEngine.EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<MainSystem>()).LastOrDefault();

        /// <summary>
        /// From a new start to Home (the opening and the tutorial first, Home's arrival dialogs closed), the dungeon button, the cave;
        /// serverData, if given, changes the server's answers (as GameDriver.Start).
        /// </summary>
        public static void ToDungeonSelection(System.Func<string, string> serverData = null)
        {
            GameDriver.Start(serverData: serverData);
            GameDriver.ToHome();
            GameDriver.Click(TermDefinition.HomePage.Dungeon);
            GameDriver.Click("はじまりの洞窟");
            GameDriver.Click(TermDefinition.Common.Confirmation);
        }

        /// <summary>
        /// Into the first floor with the character chosen, its entrance help closed.
        /// </summary>
        public static MainSystem EnterFirstFloor(System.Func<string, string> serverData = null)
        {
            ToDungeonSelection(serverData);
            GameDriver.Click(TermDefinition.DungeonConfirmationDialog.GoDungeon);
            GameDriver.RunUntil(() => System?.Floor != null);
            CloseDialogs();
            return System;
        }

        /// <summary>
        /// Closes the dialogs on the screen one after the other by their close (or receive) button.
        /// </summary>
        public static void CloseDialogs()
        {
            while (GameDriver.Dialog<DialogBase>() != null)
                GameDriver.Click(GameDriver.Dialog<BrateVo.DotRike.Pages.Home.OneTimeGiftItemDialog>() != null ? "_closeButton" : TermDefinition.Common.Close);
        }

        /// <summary>
        /// Clicks a button of the dungeon's key pad (the pages left behind in the tests' host, whose
        /// thread is not the one Destroy takes for the main thread, carry buttons of the same name).
        /// </summary>
        public static void Pad(string name)
        {
            // A floor's drama (its boss met on arrival) hides the key pad until it is skipped.
            GameDriver.RunUntil(() => System.KeyPad.gameObject.activeInHierarchy || GameDriver.Find(TermDefinition.DramaView.Skip) != null);
            if (!System.KeyPad.gameObject.activeInHierarchy) GameDriver.Click(TermDefinition.DramaView.Skip);
            UnityEngine.EngineLoop.Click(System.KeyPad.GetComponentsInChildren<UnityEngine.UI.Button>().First(x => x.name == name).gameObject);
            GameDriver.Settle();
        }

        public static void Step(Dir dir) => Pad(PadButtons[(int)dir]);

        /// <summary>
        /// Walks to the cell, fighting each visible enemy that stands next to the player first;
        /// ends there, on death, or on another floor.
        /// </summary>
        public static void WalkTo(Loc target)
        {
            var sys = System;
            var floor = sys.Floor;
            for (var i = 0; i < 300 && sys.Player.Loc != target && sys.Player.Hp > 0 && sys.Floor == floor && GameDriver.Dialog<DialogBase>() == null; i++)
            {
                var enemy = sys.GetEnemies().FirstOrDefault(e => e.Visible && e.Hp > 0 && sys.Player.IsNeighbor(e.Loc) && sys.Player.IsReachAttack(sys.Player.Toward(e.Loc), floor));
                if (enemy != null)
                {
                    Fight(enemy);
                    continue;
                }
                var dir = FirstStep(sys, target);
                if (dir == Dir.None) break;
                Step(dir);
            }
        }

        /// <summary>
        /// Faces the enemy (a step into it only turns the player) and attacks until it is gone.
        /// </summary>
        public static void Fight(Enemy enemy)
        {
            var sys = System;
            for (var i = 0; i < 30 && sys.GetEnemies().Contains(enemy) && sys.Player.Hp > 0 && GameDriver.Dialog<DialogBase>() == null; i++)
            {
                Step(sys.Player.Toward(enemy.Loc));
                Pad("_attackButton");
            }
        }

        /// <summary>
        /// The first step of a shortest walk to the cell, past the stairs (which would stop the
        /// walk with their question); an enemy in the way is fought when next to the player.
        /// </summary>
        static Dir FirstStep(MainSystem sys, Loc target)
        {
            var floor = sys.Floor;
            var first = new Dictionary<Loc, Dir> { [sys.Player.Loc] = Dir.None };
            var queue = new Queue<Loc>(new[] { sys.Player.Loc });
            while (queue.Count > 0)
            {
                var loc = queue.Dequeue();
                if (loc == target) return first[loc];
                foreach (var dir in Enumerable.Range(0, 8).Select(d => (Dir)d))
                {
                    var next = loc.Forward(dir);
                    if (first.ContainsKey(next) || !floor.CanAdvance(loc, dir, false)) continue;
                    if (next != target && next == floor.StairsLoc) continue;
                    first[next] = loc == sys.Player.Loc ? dir : first[loc];
                    queue.Enqueue(next);
                }
            }
            return Dir.None;
        }
    }
}
