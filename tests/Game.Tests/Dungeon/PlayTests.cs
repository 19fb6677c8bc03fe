using System.Linq;
using BrateVo.DotRike;
using Game.Tests.Jobs;
using InGame;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.DungeonRun
{
    /// <summary>
    /// Playing a floor from the key pad: the player's acts, the enemies' answers, the level a kill
    /// brings, and a defeat that ends the run in its result.
    /// </summary>
    [Collection("Engine")]
    public class PlayTests
    {
        /// <summary>
        /// The first floor with its slime in the player's room (hitting as hard as given), a
        /// traveller (an NPC) beside the player's start, and level 2 at the experience of one slime.
        /// </summary>
        static string WithTravellerAndEarlyLevel(string json, int slimeAtk = 2) => json
            .Replace("\"type\":5,\"hp\":6,\"exp\":2,\"atk\":2,", "\"type\":5,\"hp\":6,\"exp\":2,\"atk\":" + slimeAtk + ",")
            .Replace("\"key\":\"GetEnemyMasters\",\"response\":{\"masters\":[", "\"key\":\"GetEnemyMasters\",\"response\":{\"masters\":[\n"
                + "{\"id\":9,\"name\":\"たびびと\",\"description\":\"旅をしている。\",\"type\":3,\"hp\":10,\"exp\":0,\"atk\":0,\"def\":0,\"strategy_id\":9,\"image_id\":2,\"memo\":\"NPC\"},")
            .Replace("\"enemy_data\":\"1,9,3", "\"enemy_data\":\"9,2,1;1,3,4")
            .Replace("{\"level\":2,\"exp\":10}", "{\"level\":2,\"exp\":2}");

        static string Log(MainSystem sys) => string.Join("\n", sys.Msg.History.SelectMany(x => x));

        /// <summary>
        /// Shooting with no arrows on and a step into the wall take no turn; a blow at the wall is a
        /// swing; with the turn toggle on a direction only turns; a step into the NPC talks to it;
        /// stepping in place, the slime comes and attacks, and fought it brings the next level.
        /// </summary>
        [Fact]
        public void ThePadsActsTakeTheirTurnsAndTheEnemiesAnswer()
        {
            var sys = DungeonDriver.EnterFirstFloor(x => WithTravellerAndEarlyLevel(x));
            var start = sys.Player.Loc;
            var turn = sys.DungeonTurnCount;
            var slime = sys.GetEnemies().Single(e => e.Name == "スライム");
            var npc = sys.GetEnemies().Single(e => e.StrategyType == StrategyType.Npc);

            DungeonDriver.Pad("_shootButton");
            DungeonDriver.Step(Dir.N);
            Assert.Equal((start, turn, Dir.N), (sys.Player.Loc, sys.DungeonTurnCount, sys.Player.Dir));
            Assert.Contains(TermDefinition.DungeonPage.YouAreNotEquippedWithArrows, Log(sys));
            DungeonDriver.Pad("_attackButton");
            Assert.Equal((start, turn + 1), (sys.Player.Loc, sys.DungeonTurnCount));

            var turnToggle = sys.KeyPad.GetComponentInChildren<UnityEngine.UI.Toggle>();
            EngineLoop.Click(turnToggle.gameObject);
            DungeonDriver.Step(Dir.E);
            EngineLoop.Click(turnToggle.gameObject);
            Assert.Equal((start, turn + 1, Dir.E), (sys.Player.Loc, sys.DungeonTurnCount, sys.Player.Dir));
            DungeonDriver.Step(Dir.E);
            Assert.Equal((start, turn + 2), (sys.Player.Loc, sys.DungeonTurnCount));
            Assert.Contains(npc.Name + " との会話", Log(sys));

            for (var i = 0; i < 30 && !sys.Player.IsNeighbor(slime.Loc); i++)
                DungeonDriver.Pad("_steppingButton");
            DungeonDriver.Fight(slime);
            Assert.DoesNotContain(slime, sys.GetEnemies());
            Assert.Matches("スライムから|スライムの攻撃は外れた", Log(sys));
            Assert.Equal(2, sys.Player.LevelValue);
            Assert.Contains(string.Format(TermDefinition.DungeonPage.LevelUpMessageFormat, sys.Player.Name, 2), Log(sys));
            Assert.Contains(npc, sys.GetEnemies());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// B held makes a step a dash (the enemies' moves take its pace), a walk once dash mode is off
        /// in the settings. Struck down by a slime grown strong, the player's run ends in its result,
        /// which names the floor and the enemy.
        /// </summary>
        [Fact]
        public void ADefeatEndsTheRunInItsResult()
        {
            var sys = DungeonDriver.EnterFirstFloor(x => WithTravellerAndEarlyLevel(x, 60));
            foreach (var dir in new[] { Dir.SE, Dir.E })
            {
                EngineLoop.PressButton("Fire2");
                DungeonDriver.Step(dir);
                EngineLoop.ReleaseButton("Fire2");
                Assert.Equal(Config.GetWalkingDuration(dir == Dir.SE ? WalkingMode.Dash : WalkingMode.Walking), Config.WalkingDuration);
                sys.OptionModel.IsDashModeDisabled = true;
            }

            for (var i = 0; i < 40 && sys.Player.Hp > 0 && GameDriver.Dialog<DialogBase>() == null; i++)
                DungeonDriver.Pad("_steppingButton");

            Assert.True(GameDriver.RunUntil(() => GameDriver.Dialog<AdventureResultDetailDialog>() != null), GameDriver.Screen());
            GameDriver.Settle();
            Assert.Contains("スライムにたおされた", GameDriver.Screen().Replace("\n", ""));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
