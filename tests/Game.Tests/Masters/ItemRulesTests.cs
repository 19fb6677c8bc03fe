/*
 * Tests item ordering and display names against a small item master set loaded through MasterData.
 * SetRepository attaches the masters to the items, which they need for category, name and order
 * before any comparer or GetDisplayName runs.
 */
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Dependency;
using Xunit;

namespace Game.Tests.Masters
{
    public class ItemRulesTests
    {
        static Task<MasterRepository> LoadItemsAsync() => MasterData.LoadAsync(new GetItemMastersResponse(new[]
        {
            new ItemMaster(1, ItemCategoryType.Weapon, "Blade", order: 1),
            new ItemMaster(2, ItemCategoryType.Weapon, "Club", order: 2),
            new ItemMaster(3, ItemCategoryType.Weapon, "Axe", order: 1),
            new ItemMaster(4, ItemCategoryType.Shield, "Shield", order: 1),
            new ItemMaster(5, ItemCategoryType.Food, "Bread", order: 1),
            new ItemMaster(6, ItemCategoryType.Accessory, "Ring", order: 1),
            new ItemMaster(7, ItemCategoryType.Wand, "Wand", order: 1),
            new ItemMaster(8, ItemCategoryType.Gold, "Gold", order: 1),
        }));

        [Fact]
        public async Task EquippedItemsComeFirstThenCategoryOrderAndName()
        {
            var masters = await LoadItemsAsync();
            var items = new[] { new Item(10, 5), new Item(11, 2), new Item(12, 1), new Item(13, 3), new Item(14, 4), new Item(15, 6) };
            items.SetRepository(masters);

            // Worked result: the equipped items 14 (Shield) and 15 (Ring) come first, in category
            // order rather than equipped-list order. Weapons follow: Axe and Blade share order 1
            // and sort by name, then Club with order 2, and Bread comes last.
            var sorted = items.OrderBy(x => x, new ItemComparer(new[] { 15, 14 })).Select(x => x.Id);

            Assert.Equal(new[] { 14, 15, 13, 12, 11, 10 }, sorted);
            // With nothing equipped, the categories go weapons, shield, accessory, food.
            Assert.Equal(new[] { 13, 12, 11, 14, 15, 10 }, items.OrderBy(x => x, new ItemComparer(null)).Select(x => x.Id));
        }

        [Fact]
        public async Task LotteryItemsPutTheHigherOrderFirst()
        {
            var masters = await LoadItemsAsync();
            var items = new[] { new ItemLotteryItem(5, 10), new ItemLotteryItem(1, 10), new ItemLotteryItem(2, 10), new ItemLotteryItem(3, 10) };
            items.SetRepository(masters);

            var sorted = items.OrderBy(x => x, new ItemLotteryItemComparer()).Select(x => x.ItemMasterId);

            // Club, with order 2, leads; the tied weapons come out 3 then 1, and Bread comes last.
            Assert.Equal(new[] { 2, 3, 1, 5 }, sorted);
        }

        /// <summary>
        /// The cases cover a plus value, a minus value, a wand's bracketed value, food and a zero
        /// value that show no value, and gold shown with its amount in front.
        /// </summary>
        [Theory]
        [InlineData(1, 2, "Blade+2")]
        [InlineData(4, -1, "Shield-1")]
        [InlineData(7, 5, "Wand[5]")]
        [InlineData(5, 3, "Bread")]
        [InlineData(1, 0, "Blade")]
        [InlineData(8, 100, "100Gold")]
        public async Task DisplayNameShowsTheItemsValue(int itemMasterId, int value, string expected)
        {
            var masters = await LoadItemsAsync();
            var item = new Item(1, itemMasterId, value);
            var reward = new RewardItem(itemMasterId, value);
            item.SetRepository(masters);
            reward.SetRepository(masters);

            // Item and RewardItem must produce the same name for the same master and value.
            Assert.Equal(expected, item.GetDisplayName());
            Assert.Equal(expected, reward.GetDisplayName());
        }
    }
}
