using System.Linq;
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
    /// The first floor's items, its trap and its tips, met from the start: the bag, the crystals
    /// and what lies underfoot, each through its dialogs.
    /// </summary>
    [Collection("Engine")]
    public class DungeonItemTests
    {
        static DungeonItem Item(string name) => DungeonDriver.System.Player.Items.First(x => x.Master.Name == name);

        /// <summary>
        /// The arrows picked up are put on from the bag as other gear is; the shoot button then
        /// shoots one of them (the HUD's count falls), and they are taken off again.
        /// </summary>
        [Fact]
        public void ArrowsArePutOnFromTheBagAndTheShootButtonShootsThem()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            DungeonDriver.Step(Dir.S);
            var arrows = Item("木の矢");
            var count = arrows.Value;
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(arrows.DisplayName);
            GameDriver.Click(TermDefinition.Common.Equipment);
            Assert.Same(arrows, sys.Player.EquippedArrow);

            DungeonDriver.Pad("_shootButton");
            Assert.Equal(count - 1, arrows.Value);
            Assert.Contains(string.Format(TermDefinition.DungeonPage.RemainderArrowFormat, count - 1), GameDriver.Screen());
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(arrows.DisplayName);
            GameDriver.Click(TermDefinition.Common.RemoveEquipment);
            Assert.Null(sys.Player.EquippedArrow);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Down the left wall the arrows, a wand (unidentified in this dungeon), the scroll and a
        /// crystal are picked up. The scroll names the wand chosen in the target selection; the
        /// crystal is used; the wand is waved at the wall (a charge spent on nothing); it is put
        /// down, taken back, put again and swapped for the arrows, then thrown.
        /// </summary>
        [Fact]
        public void TheBagsItemsAreUsedThrownPutTakenAndSwapped()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            for (var i = 0; i < 4; i++) DungeonDriver.Step(Dir.S);
            Assert.Equal(new[] { "木の矢", "眠りの杖", "鑑定の書" }, sys.Player.Items.Select(x => x.Master.Name));
            Assert.Single(sys.Player.Crystals);

            var wand = Item("眠りの杖");
            Assert.True(wand.IsUnidentified);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click("鑑定の書");
            GameDriver.Click(TermDefinition.Common.Magic);
            Assert.NotNull(GameDriver.Dialog<DungeonTargetItemSelectionDialog>());
            GameDriver.Click(wand.DisplayName);
            Assert.False(wand.IsUnidentified);
            Assert.DoesNotContain(sys.Player.Items, x => x.Master.Name == "鑑定の書");

            DungeonDriver.Pad("_crystalButton");
            GameDriver.Click("跳躍の結晶");
            Assert.Empty(sys.Player.Crystals);

            var charges = wand.Value;
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(wand.DisplayName);
            GameDriver.Click(TermDefinition.Common.Wand);
            Assert.Equal(charges - 1, wand.Value);

            var arrows = Item("木の矢");
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(wand.DisplayName);
            GameDriver.Click(TermDefinition.Common.Put);
            Assert.Same(wand, sys.FindFieldItem(sys.Player.Loc)?.Item);
            DungeonDriver.Pad("_footButton");
            GameDriver.Click(TermDefinition.Common.PickUp);
            Assert.Contains(wand, sys.Player.Items);

            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(wand.DisplayName);
            GameDriver.Click(TermDefinition.Common.Put);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(arrows.DisplayName);
            GameDriver.Click(TermDefinition.DungeonItemOperationDialog.Exchange);
            Assert.Same(arrows, sys.FindFieldItem(sys.Player.Loc)?.Item);
            Assert.Contains(wand, sys.Player.Items);

            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(wand.DisplayName);
            GameDriver.Click(TermDefinition.Common.Throw);
            Assert.DoesNotContain(wand, sys.Player.Items);
            Assert.Contains(sys.Msg.History.SelectMany(x => x), x => x.Contains("を投げた"));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// The sword is put on, taken off and put on again; the hidden trap below it curses it:
        /// it stays on when taken off, and nothing is put down on a trap. The trap, found, is
        /// trodden again from its dialog underfoot; the tips on the floor show their dialog.
        /// </summary>
        [Fact]
        public void ACurseTrapUnderfootKeepsTheSwordOnAndTheTipsAreRead()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            DungeonDriver.WalkTo(new Loc(3, 3));
            var sword = Item("木の剣");
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(sword.DisplayName);
            GameDriver.Click(TermDefinition.Common.Equipment);
            Assert.Same(sword, sys.Player.EquippedWeapon);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(sword.DisplayName);
            GameDriver.Click(TermDefinition.Common.RemoveEquipment);
            Assert.Null(sys.Player.EquippedWeapon);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(sword.DisplayName);
            GameDriver.Click(TermDefinition.Common.Equipment);

            DungeonDriver.WalkTo(new Loc(5, 3));
            Assert.True(sword.IsCursed);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(sword.DisplayName);
            GameDriver.Click(TermDefinition.Common.RemoveEquipment);
            Assert.Same(sword, sys.Player.EquippedWeapon);
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click(sword.DisplayName);
            GameDriver.Click(TermDefinition.Common.Put);
            Assert.Contains(TermDefinition.DungeonPage.CanNotPutItem, sys.Msg.History.SelectMany(x => x));
            Assert.Contains(sword, sys.Player.Items);

            Assert.True(sys.FindFieldTrap(sys.Player.Loc).IsDiscovered);
            DungeonDriver.Pad("_footButton");
            Assert.Contains("呪いの罠", GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Tread);
            Assert.Null(GameDriver.Dialog<DungeonTrapOperationDialog>());

            DungeonDriver.WalkTo(new Loc(1, 3));
            Assert.NotNull(GameDriver.Dialog<DungeonTipsDialog>());
            Assert.Contains("ダンジョンの心得", GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Ok);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
