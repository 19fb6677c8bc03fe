using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Dungeon;
using Game.Tests.Jobs;
using InGame;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.DungeonRun
{
    /// <summary>
    /// The drama met on the small dungeon's last floor, and a run replayed from Home's history, as
    /// the start plays them (its walk, start/walk.txt).
    /// </summary>
    [Collection("Engine")]
    public class ReplayStoryTests
    {
        static string[] WalkLines([CallerFilePath] string here = null)
            => File.ReadAllLines(Path.Combine(Path.GetDirectoryName(here), "../../../start/walk.txt")).Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();

        /// <summary>
        /// Plays the lines as the start does: a click by label or name, else a pad button.
        /// </summary>
        static void Play(params string[] lines)
        {
            foreach (var line in lines)
            {
                if (line.StartsWith("click ")) GameDriver.Click(line.Substring(6));
                else
                {
                    EngineLoop.TapButton(line);
                    GameDriver.Settle();
                }
            }
        }

        /// <summary>
        /// The walk down to the last floor, where the cave's master meets the player with its drama
        /// (the key pad hidden); a click on it turns its one page, which ends it, and the run goes
        /// on where it was.
        /// </summary>
        [Fact]
        public void TheLastFloorsMasterPlaysItsDramaOnArrival()
        {
            GameDriver.Start();
            var lines = WalkLines();
            Play(lines.Take(lines.ToList().LastIndexOf("click スキップ")).ToArray());
            var sys = DungeonDriver.System;
            Assert.Equal(3, sys.FloorNumber);
            Assert.True(GameDriver.RunUntil(() => GameDriver.Find(TermDefinition.DramaView.Skip) != null), GameDriver.Screen());
            Assert.Contains("洞窟のぬし", GameDriver.Screen());
            Assert.False(sys.KeyPad.gameObject.activeInHierarchy);
            Assert.Contains(sys.GetEnemies(), x => x.IsBoss && x.Name == "洞窟のぬし");

            var (loc, turns) = (sys.Player.Loc, sys.DungeonTurnCount);
            Play("click _eventTrigger");
            Assert.True(GameDriver.RunUntil(() => sys.KeyPad.gameObject.activeInHierarchy));
            Assert.DoesNotContain("洞窟のぬし", GameDriver.Screen());
            Assert.Equal((loc, turns), (sys.Player.Loc, sys.DungeonTurnCount));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// The walk (with the sword taken off and put on again on the last floor) to its result and
        /// Home; from the history the run plays again from its last floor, the bag (the shield
        /// beside the sword) shown in its replay form for the sword, to the same cell and turn,
        /// and Home again. Its replay file lost, the replay is refused with the code's message.
        /// </summary>
        [Fact]
        public void AFinishedRunReplaysFromTheHistoryToTheSameEnd()
        {
            var dataDir = GameDriver.Start();
            var lines = WalkLines().ToList();
            lines.InsertRange(lines.LastIndexOf("click スキップ") + 1, new[] { "Fire3", "click 木の剣", "click " + TermDefinition.Common.RemoveEquipment, "Fire3", "click 木の剣", "click 装備" });
            Play(lines.ToArray());
            var sys = DungeonDriver.System;
            var (floor, loc, turns) = (sys.FloorNumber, sys.Player.Loc, sys.DungeonTurnCount);

            Play("click " + TermDefinition.MemoriesDialog.Title, "click " + TermDefinition.AdventureResultSelectionDialog.History, "click はじまりの洞窟");
            EngineLoop.Click(GameDriver.Find(TermDefinition.AdventureResultDetailDialog.Replay));
            Assert.True(GameDriver.RunUntil(() => GameDriver.Dialog<DungeonItemSelectionReplayDialog>() != null && GameDriver.Screen().Contains("木の盾"), 60), GameDriver.Screen() + GameDriver.Errors());
            Assert.True(GameDriver.RunUntil(() => GameDriver.Find(TermDefinition.MemoriesDialog.Title) != null, 60), GameDriver.Screen() + GameDriver.Errors());
            var replay = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<MainSystem>()).Last();
            Assert.Equal((floor, loc, turns), (replay.FloorNumber, replay.Player.Loc, replay.DungeonTurnCount));

            foreach (var file in Directory.GetDirectories(dataDir, "DungeonReplay", SearchOption.AllDirectories).SelectMany(Directory.GetFiles))
                File.Delete(file);
            Play("click " + TermDefinition.MemoriesDialog.Title, "click " + TermDefinition.AdventureResultSelectionDialog.History, "click はじまりの洞窟", "click " + TermDefinition.AdventureResultDetailDialog.Replay);
            Assert.Contains(TermDefinition.AdventureResultDetailDialog.ReplayDataFormatIsOld, GameDriver.Screen());
            Assert.NotNull(GameDriver.Dialog<AdventureResultDetailDialog>());
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
