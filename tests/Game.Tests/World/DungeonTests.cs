/*
 * Tests a Dungeon built from the shipped master data as it walks its floor list, and tests
 * MasterGetter lookups over hand-built item and floor-item masters.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using Game.Tests.Masters;
using InGame;
using WelneLio.Randoms;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.World
{
    public class DungeonTests
    {
        [Fact]
        public async Task TheDungeonWalksItsFloorListToTheBottom()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var master = masters.GetDungeon(1);
            var dungeon = new Dungeon(master, masters.GetFloor(master.FloorId).FloorIds, masters.GetCharacter(1), 42, 1);
            var seen = new System.Collections.Generic.List<int>();
            // The subscription ends with the using block. seen ends as 1 then 3, so subscribing
            // delivers the current floor number before the change.
            using (dungeon.ObserveFloorNumberChanged.Subscribe(seen.Add))
            {
                Assert.Equal((101, false), (dungeon.FloorId, dungeon.IsBottomFloor));
                dungeon.FloorNumber = 3;
                // Floor number 3 maps to floor id 103, the last entry of this list.
                Assert.Equal((103, true), (dungeon.FloorId, dungeon.IsBottomFloor));
            }
            Assert.Equal(new[] { 1, 3 }, seen);
            Assert.True(dungeon.ItemIdentificationFlags.IsIdentified(ItemCategoryType.Book));
            Assert.Equal(0, dungeon.CurseProbability(ItemCategoryType.Weapon));
        }

        [Fact]
        public async Task TheMasterGetterLeavesEscapeItemsOffTheFloorWhenAskedAndNeverFailsOnAnUnknownFloor()
        {
            var masters = await MasterData.LoadAsync(
                new GetItemMastersResponse(new[] { new ItemMaster(1, ItemCategoryType.Food, "Bread"), new ItemMaster(2, ItemCategoryType.Magic, "Exit", skill: new Skill(SkillType.EscapeDungeon)) }),
                new GetFloorItemMastersResponse(new[] { new FloorItemMaster(1, 7, 1, 30), new FloorItemMaster(2, 7, 2, 10), new FloorItemMaster(3, 8, 99, 10) }));
            var getter = new MasterGetter(masters);
            Assert.Equal(new[] { 1, 2 }, getter.CollectFloorItemMasters(7, false).Select(e => e.ItemId));
            // Leaving escape items off drops item 2, the only item whose skill is EscapeDungeon.
            Assert.Equal(new[] { 1 }, getter.CollectFloorItemMasters(7, true).Select(e => e.ItemId));
            // Floor 8 only names an item that is not among the masters, and the result is empty
            // rather than a failure.
            Assert.Empty(getter.CollectFloorItemMasters(8, false));
            // An unknown floor id falls back to a default setting, here 40 columns wide.
            Assert.Equal(40, getter.GetFloorSettingMasterOrDefault(999).FloorColSize);
            // The mimic's item is drawn from the loaded item masters with a seeded generator.
            Assert.Contains(getter.RandomChooseItemMasterForMimic(new XorshiftRandom(3)).Id, new[] { 1, 2 });
        }
    }
}
