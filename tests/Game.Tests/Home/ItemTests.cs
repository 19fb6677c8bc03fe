using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameDriver;
using DungeonDriver = Game.Tests.DungeonRun.DungeonDriver;

namespace Game.Tests.Home
{
    /// <summary>
    /// The bag and the storehouse of Home and the operations on their items, as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class ItemTests
    {
        [Fact]
        public void ItemsAreEquippedMovedAndSoldAndWhatCannotBeSoldIsNamed()
        {
            Start();
            ToHome();
            Click(TermDefinition.HomePage.Shop);
            Click(TermDefinition.Common.Close);
            Click("80G");
            Click(TermDefinition.ShopPurchaseDialog.Purchase);
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);

            Click(TermDefinition.HomePage.Baggages);
            Assert.Contains("1/20", Screen());
            Click("木の盾");
            Click(TermDefinition.Common.Equipment);
            Click("木の盾");
            Assert.NotNull(Find(TermDefinition.Common.RemoveEquipment));
            Click(TermDefinition.HomeItemSelectionDialog.MoveToStorehouse);
            Assert.Contains("0/20", Screen());
            Click("_storehouseTab");
            Assert.Contains("4/30", Screen());

            // The potion is not sold at the shop: the notice names it and nothing is sold.
            Click("ちからの薬");
            Click(TermDefinition.Common.Sell);
            Click(TermDefinition.Common.Sell);
            Assert.NotNull(Dialog<HomeFeedItemSellingDialog>());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);
            Assert.Contains("4/30", Screen());

            // The bread sells for the shop's price once confirmed.
            Click("パン");
            Click(TermDefinition.Common.Sell);
            Click(TermDefinition.Common.Sell);
            Click(TermDefinition.Common.Ok);
            Assert.Contains("3/30", Screen());
            Assert.Contains("40G", Screen());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// The items a run brings home (the cave made one floor long: the arrows, the wand, the
        /// scroll and what lies on the way to the stairs) take ids of their own beside the storehouse's gifts: the
        /// storehouse's bread moves into the bag beside them.
        /// </summary>
        [Fact]
        public void ARunsItemsComeHomeBesideTheStorehousesAndMoveWithThem()
        {
            var sys = DungeonDriver.EnterFirstFloor(json => json.Replace("\"floor_count\":3,\"dungeon_type\":0", "\"floor_count\":1,\"dungeon_type\":0"));
            for (var i = 0; i < 4; i++) DungeonDriver.Step(Dir.S);
            DungeonDriver.WalkTo(sys.Floor.StairsLoc);
            var count = System.Linq.Enumerable.Count(sys.Player.Items);
            Click("はい");
            while (RunUntil(() => Dialog<DialogBase>() != null, 10)) DungeonDriver.CloseDialogs();

            Click(TermDefinition.HomePage.Baggages);
            Assert.Contains(count + "/20", Screen());
            Click("_storehouseTab");
            Click("パン");
            Click(TermDefinition.HomeItemSelectionDialog.MoveToBaggage);
            Click("_baggageTab");
            Assert.Contains(count + 1 + "/20", Screen());
            Assert.Contains("パン", Screen());
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
