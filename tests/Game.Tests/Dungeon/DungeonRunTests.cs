using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using Game.Tests.Jobs;
using InGame;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.DungeonRun
{
    /// <summary>
    /// A run from the start: choosing it at Home, its first floor on the screen, a turn, the stairs.
    /// </summary>
    [Collection("Engine")]
    public class DungeonRunTests
    {
        /// <summary>
        /// The dungeon, then the character: a locked one asks for payment, which the store refuses;
        /// its headgear; back to the one chosen, into the first floor.
        /// </summary>
        [Fact]
        public void ChoosingARunLeadsThroughTheCharactersToTheFirstFloor()
        {
            DungeonDriver.ToDungeonSelection();
            Assert.NotNull(GameDriver.Dialog<DungeonConfirmationDialog>());
            GameDriver.Click(TermDefinition.Common.Change);
            GameDriver.Click("_nextButton");
            Assert.Contains("ボブ", GameDriver.Screen());
            GameDriver.Click(TermDefinition.CharacterSelectionDialog.Unlock);
            GameDriver.Click("_buyIAPButton");
            Assert.Contains(TermDefinition.PurchaseDialog.PaymentDeclinedMessage, GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Close);
            GameDriver.Click(TermDefinition.Common.Close);
            Assert.NotNull(GameDriver.Find(TermDefinition.CharacterSelectionDialog.Unlock));

            GameDriver.Click(TermDefinition.Common.Headgear);
            Assert.NotNull(GameDriver.Dialog<BrateVo.DotRike.Pages.Dungeon.HeadgearSelectionDialog>());
            GameDriver.Click(TermDefinition.Common.Close);
            GameDriver.Click("_prevButton");
            Assert.Contains("アリス", GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Back);
            GameDriver.Click(TermDefinition.DungeonConfirmationDialog.GoDungeon);

            Assert.True(GameDriver.RunUntil(() => DungeonDriver.System?.Floor != null));
            Assert.Equal("アリス", DungeonDriver.System.Player.Name);
            Assert.Equal(1, DungeonDriver.System.FloorNumber);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// A step on the key pad: the player moves on the map model, the enemies answer, the HUD shows
        /// the floor, the level and the HP.
        /// </summary>
        [Fact]
        public void OneTurnMovesThePlayerAndTheEnemiesAct()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            var hud = sys.GetComponentInChildren<UIView>().GetComponentsInChildren<UnityEngine.UI.Text>().ToDictionary(x => x.name, x => x.text);
            Assert.Equal("1", hud["_floorValueText"]);
            Assert.Equal("1", hud["_levelValueText"]);
            Assert.Equal("15/15", hud["_hpValueText"]);

            var from = sys.Player.Loc;
            var enemies = sys.GetEnemies().ToDictionary(x => x, x => x.Loc);
            var turn = sys.DungeonTurnCount;
            var dir = Enumerable.Range(0, 8).Select(d => (Dir)d).First(d => sys.Floor.CanAdvance(from, d, false) && sys.FindEnemy(from.Forward(d)) == null);
            DungeonDriver.Step(dir);

            Assert.Equal(from.Forward(dir), sys.Player.Loc);
            Assert.Equal(turn + 1, sys.DungeonTurnCount);
            Assert.Contains(enemies, x => x.Key.Loc != x.Value);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Walked to the stairs, the player is asked, says yes and stands on the next floor, built
        /// anew.
        /// </summary>
        [Fact]
        public void TheStairsLeadToTheNextFloorBuilt()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            var first = sys.Floor;
            DungeonDriver.WalkTo(first.StairsLoc);
            Assert.Equal(first.StairsLoc, sys.Player.Loc);
            Assert.NotNull(GameDriver.Dialog<BrateVo.DotRike.CommonDialog>());
            GameDriver.Click(TermDefinition.Common.Ok);

            Assert.Equal(2, sys.FloorNumber);
            Assert.NotSame(first, sys.Floor);
            Assert.Equal("2", sys.GetComponentInChildren<UIView>().GetComponentsInChildren<UnityEngine.UI.Text>().First(x => x.name == "_floorValueText").text);
            Assert.False(sys.Floor.IsWallCell(sys.Player.Loc));
            Assert.NotEmpty(sys.GetEnemies());
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
