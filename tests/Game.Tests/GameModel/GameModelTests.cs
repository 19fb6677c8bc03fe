/*
 * Checks GameModel's rules on the shipped master data, with each test building its own GameModel
 * over a folder in the temp directory. StartAsync keeps the needed order: construct on the
 * storage, load the masters, then call LoadSyncResult. xUnit makes a new instance of the class for
 * each test, so each test gets a fresh _folder and starts from an empty save, and Dispose removes
 * that folder afterwards. The last test calls StartAsync twice on one folder to check that what
 * the first model stored is read back by the second.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using WelneLio.Storage;
using Xunit;

namespace Game.Tests.GameModel
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The saved game's rules through the models as GameModel joins them, on the shipped data
    /// (character 1 carries 20 items, the storehouse holds 30, bread sells for 20 gold, the forest
    /// expedition needs the cave cleared once and one ticket, one instant completion a day).
    /// </summary>
    public class GameModelTests : IDisposable
    {
        /// <summary>
        /// A GUID in format N is 32 hex digits with no hyphens, so separate test instances do not
        /// share a save folder.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "gamemodel-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Directory.Delete throws on a missing folder, hence the check; the recursive delete
            // removes whatever the models stored inside.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Masters must be loaded before LoadSyncResult. Called twice on the same _folder, the
        /// second model starts from what the first one stored.
        /// </summary>
        async Task<GameModel> StartAsync()
        {
            var game = new GameModel(new LocalFolderStorage(_folder), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            return game;
        }

        /// <summary>
        /// Adds count new items of master 4, which the bread purchase test shows is bread. Each add
        /// is asserted, so a bag that fills early fails here rather than in a later assertion.
        /// </summary>
        static void FillBaggage(GameModel game, int count)
        {
            for (var i = 0; i < count; i++) Assert.True(game.ItemModel.AddToBaggage(game.ItemModel.CreateItem(4), 1));
        }

        /// <summary>
        /// Records a 60-second clear of dungeon 1 by character 1. Each call counts as one play, but
        /// only the first brings the 100 gold reward, as the clearing test checks. The clear also
        /// unlocks the sword in the shop and the forest expedition.
        /// </summary>
        static void ClearCave(GameModel game)
        {
            game.DungeonModel.SaveAdventureResult(new AdventureResult(dungeonMasterId: 1, characterMasterId: 1, resultType: DungeonResultType.Clear, elapsedSeconds: 60, date: new DateTimeOffset(2020, 4, 1, 10, 0, 0, TimeSpan.Zero)));
        }

        [Fact]
        public async Task AShopPurchaseTakesGoldAndIsRefusedWhenGoldIsShortOrTheBagIsFull()
        {
            var game = await StartAsync();
            var bread = (ShopMasterGold)game.Masters.GetShop(1);
            game.ItemModel.AddGold(50);

            Assert.True(game.ShopModel.BuyItem(bread));
            Assert.Equal(30, game.ShopModel.Gold.Item);
            Assert.Equal(4, game.ItemModel.BaggageItems.Items.Single().ItemMasterId);

            // The 1 bought bread plus 19 more makes 20, the bag's capacity, so the next purchase
            // is refused and the 30 gold stays.
            FillBaggage(game, 19);
            Assert.False(game.ShopModel.BuyItem(bread));
            Assert.Equal(30, game.ShopModel.Gold.Item);

            // Moving 5 items to the storehouse leaves 15 in the bag. One purchase brings the bag
            // to 16 and gold to 10, and the following purchase is refused for gold, since 10 is
            // below the price of 20.
            game.ItemModel.MoveToStorehouse(game.ItemModel.BaggageItems.Items.Take(5).Select(x => x.Id).ToArray());
            Assert.True(game.ShopModel.BuyItem(bread));
            Assert.False(game.ShopModel.BuyItem(bread));
            Assert.Equal(10, game.ShopModel.Gold.Item);
            Assert.Equal(16, game.ItemModel.BaggageItems.Items.Count());
        }

        [Fact]
        public async Task ALockedOrSoldOutShopItemIsNotSold()
        {
            var game = await StartAsync();
            var sword = (ShopMasterGold)game.Masters.GetShop(2);
            game.ItemModel.AddGold(1000);

            // Before the clear the sword is neither listed nor sold, even with 1000 gold.
            Assert.DoesNotContain(sword, game.ShopModel.SellingItems);
            Assert.False(game.ShopModel.BuyItem(sword));

            ClearCave(game);
            Assert.Contains(sword, game.ShopModel.SellingItems);
            Assert.True(game.ShopModel.BuyItem(sword));
            // Clearing added 100 gold, so the second attempt happens with 950 left: the refusal
            // comes from the item being sold out, not from gold.
            Assert.False(game.ShopModel.BuyItem(sword));
            Assert.Equal(1000 + 100 - 150, game.ShopModel.Gold.Item);
        }

        [Fact]
        public async Task ItemsMoveBetweenBagAndStorehouseWithinCapacity()
        {
            var game = await StartAsync();
            var items = game.ItemModel;
            FillBaggage(game, 20);
            Assert.False(items.AddToBaggage(items.CreateItem(4), 1));

            var ids = items.BaggageItems.Items.Select(x => x.Id).ToArray();
            // Of the 20 items in the bag, 15 move to the storehouse, leaving 5.
            Assert.True(items.MoveToStorehouse(ids.Take(15).ToArray()));
            Assert.Equal(5, items.BaggageItems.Items.Count());
            Assert.Equal(15, items.StorehouseItems.Items.Count());

            FillBaggage(game, 15);
            // With the bag refilled to 20, moving all of them would need 15 + 20 = 35 places
            // against a capacity of 30. The move is refused as a whole, so the storehouse stays at
            // 15 rather than filling up.
            Assert.False(items.MoveToStorehouse(items.BaggageItems.Items.Select(x => x.Id).ToArray()));
            Assert.Equal(15, items.StorehouseItems.Items.Count());

            // The bag is full, so taking back even one item is refused.
            Assert.False(items.MoveToBaggage(ids.Take(1).ToArray(), 1));
            // Storing 2 items makes the storehouse 17 and the bag 18, which leaves room for the
            // two earlier ids, ids[0] among them, to come back.
            Assert.True(items.MoveToStorehouse(items.BaggageItems.Items.Take(2).Select(x => x.Id).ToArray()));
            Assert.True(items.MoveToBaggage(ids.Take(2).ToArray(), 1));
            Assert.Contains(ids[0], items.BaggageItems.Items.Select(x => x.Id));
        }

        [Fact]
        public async Task EquippedItemsAreTakenOffWhenTheyLeaveTheBag()
        {
            var game = await StartAsync();
            var sword = game.ItemModel.CreateItem(1, 2);
            game.ItemModel.AddToBaggage(sword, 1);

            Assert.True(game.ItemModel.Equip(sword.Id));
            Assert.Same(sword, game.ItemModel.EquippedWeapon);
            // The bread received as a reward cannot be equipped, so Equip returns false.
            Assert.False(game.ItemModel.Equip(game.ItemModel.Receive(new RewardItem(4)).Id));

            game.ItemModel.MoveToStorehouse(new[] { sword.Id });
            // Leaving the bag takes the sword off.
            Assert.Null(game.ItemModel.EquippedWeapon);
        }

        [Fact]
        public async Task AnExpeditionStartsWithATicketAndFinishesOnTimeOrInstantly()
        {
            var game = await StartAsync();
            var expeditions = game.ExpeditionModel;
            // 09:00 at +09:00; every later time in this test is an offset from it.
            var now = new DateTimeOffset(2020, 4, 1, 9, 0, 0, TimeSpan.FromHours(9));
            expeditions.AddTicket(1);

            Assert.False(expeditions.IsUnlocked(1));
            // With the cave not yet cleared, Start returns null.
            Assert.Null(expeditions.Start(1, 1, now));
            ClearCave(game);
            Assert.True(expeditions.IsUnlocked(1));

            var expedition = expeditions.Start(1, 1, now);
            Assert.NotNull(expedition);
            Assert.Equal(0, expeditions.ExpeditionTicket.Item);
            Assert.Same(expedition, expeditions.CurrentExpedition.Item);
            // One minute short of the 30 minutes the expedition takes, Finish returns null.
            Assert.Null(expeditions.Finish(now.AddMinutes(29)));

            var result = expeditions.Finish(now.AddMinutes(30));
            Assert.Equal(12, result.Reward.ItemMasterId);
            Assert.Null(expeditions.CurrentExpedition.Item);
            Assert.True(game.ItemModel.IsAcquiredHeadgear(12));

            // No tickets remain, so Start returns null even though the expedition is unlocked.
            Assert.Null(expeditions.Start(1, 1, now));
            expeditions.AddTicket(2);
            // Two tickets are added and this start spends one of them.
            expeditions.Start(1, 1, now);
            DateTimeOffset date;
            // Passing the returned date to Finish completes the expedition one minute in, long
            // before its 30 minutes. This reward goes to the storehouse.
            Assert.True(expeditions.TryGetCompleteInstantlyDate(now.AddMinutes(1), out date));
            result = expeditions.Finish(now.AddMinutes(1), date);
            Assert.Contains(result.Reward.ItemMasterId, new[] { 4, 5 });
            Assert.Contains(result.Reward.Id, game.ItemModel.StorehouseItems.Items.Select(x => x.Id));

            // This start spends the last ticket. The day's single instant completion is already
            // used, so an instant Finish two minutes in is refused, while a day later the ordinary
            // time has passed.
            expeditions.Start(1, 1, now);
            Assert.Equal(0, expeditions.GetCompleteInstantlyRemainingCount(now.AddMinutes(2)));
            Assert.Null(expeditions.Finish(now.AddMinutes(2), now.AddMinutes(2)));
            Assert.NotNull(expeditions.Finish(now.AddDays(1), now.AddDays(1)));
        }

        [Fact]
        public async Task TheDailyGiftIsGivenOnceADayAndOneTimeGiftsOnce()
        {
            var game = await StartAsync();
            var home = game.HomeModel;
            var morning = new DateTimeOffset(2020, 4, 1, 8, 0, 0, TimeSpan.FromHours(9));
            GiftMaster gift;

            // 08:00 at +09:00 is 23:00 UTC on the previous day. Fifteen hours later the UTC date
            // has changed but the local date has not, and the gift is refused. At sixteen hours
            // the local date turns and a second gift is given, which is consistent with the day
            // being counted in the offset of the times passed.
            Assert.True(home.TryGetDailyGift(morning, out gift));
            Assert.True(home.OpenDailyGift(morning));
            Assert.False(home.TryGetDailyGift(morning.AddHours(15), out gift));
            Assert.False(home.OpenDailyGift(morning.AddHours(15)));
            Assert.Single(game.ItemModel.StorehouseItems.Items);
            Assert.True(home.OpenDailyGift(morning.AddHours(16)));
            Assert.Equal(2, game.ItemModel.StorehouseItems.Items.Count());

            // Only one one-time gift, id 4, is pending. Opening it twice leaves none pending, and
            // across both calls the storehouse grows from 2 to 4.
            Assert.Equal(4, home.OneTimeGifts.Single().Id);
            home.OpenOneTimeGift(4);
            home.OpenOneTimeGift(4);
            Assert.Empty(home.OneTimeGifts);
            Assert.Equal(4, game.ItemModel.StorehouseItems.Items.Count());
        }

        [Fact]
        public async Task ClearingADungeonCountsAndGivesItsRewardOnce()
        {
            var game = await StartAsync();
            ClearCave(game);
            ClearCave(game);

            // Two clears count as two achievements and two plays, but gold is 100 because the
            // reward is given once, and play time sums to 60 + 60 = 120.
            Assert.Equal(2, game.DungeonModel.GetAchievedCount(1));
            Assert.Equal(2, game.DungeonModel.GetTotalPlayCount(1));
            Assert.True(game.DungeonModel.GetAchievement(1)[DungeonAchievementType.Clear]);
            Assert.Equal(100, game.ItemModel.Gold.Item);
            Assert.Equal(120, game.DungeonModel.TotalDungeonPlayTimeSeconds);
        }

        [Fact]
        public async Task SpendingMedalsIsRefusedWhenShort()
        {
            var game = await StartAsync();
            var boost = game.Masters.DungeonSettingMaster.BoostProductMaster;

            // A new player has no medals. After 40 are added, buying the boost leaves 10, so it
            // costs 30, and HomeModel records the boost as bought.
            Assert.False(game.ProductModel.PurchaseWithMedal(boost));
            game.ItemModel.AddMedal(40);
            Assert.True(game.ProductModel.PurchaseWithMedal(boost));
            Assert.Equal(10, game.ProductModel.Medal.Item);
            Assert.True(game.HomeModel.IsPurchasedBoostItem);
        }

        [Fact]
        public async Task AnItemSellsForTheGoldShopsPriceOfItsKindAndOtherKindsCannotBeSold()
        {
            var game = await StartAsync();
            var items = game.ItemModel;

            // Bread sells for the bread shop's price of 20. Master 1 with 3 as the second argument
            // sells for 150, the same as the sword's shop price. Master 10 has no gold-shop price
            // and gives 0.
            Assert.Equal(20, items.GetSellingPrice(items.CreateItem(4)));
            Assert.Equal(150, items.GetSellingPrice(items.CreateItem(1, 3)));
            Assert.Equal(0, items.GetSellingPrice(items.CreateItem(10)));
        }

        [Fact]
        public async Task EachStorehouseExtensionIsSoldOnceAndGrowsTheStorehouse()
        {
            var game = await StartAsync();
            var extension = game.ItemModel.NextExtendStorehouseCapacityProductMaster;
            // The first extension offered is product 6. Buying it with 50 medals raises the
            // storehouse from 30 to 40, after which no further extension is offered.
            Assert.Equal(6, extension.Id);

            game.ItemModel.AddMedal(50);
            Assert.True(game.ProductModel.PurchaseWithMedal(extension));
            Assert.Equal(40, game.ItemModel.StorehouseCapacity);
            Assert.Null(game.ItemModel.NextExtendStorehouseCapacityProductMaster);
        }

        [Fact]
        public async Task ThePlayersDataSavedByOneGameModelIsReadBackByANewOne()
        {
            var game = await StartAsync();
            // Gold ends at 70 - 20 for the bread + 100 for the clear = 150. Tickets end at 3, less
            // one for the instantly finished expedition and one for the expedition left running,
            // which leaves 1 and the day's instant completion used.
            game.ItemModel.AddGold(70);
            game.ShopModel.BuyItem((ShopMasterGold)game.Masters.GetShop(1));
            ClearCave(game);
            var now = DateTimeOffset.Now;
            game.ExpeditionModel.AddTicket(3);
            game.ExpeditionModel.Start(1, 1, now);
            game.ExpeditionModel.Finish(now, now);
            game.ExpeditionModel.Start(1, 1, now);
            game.ReadDramaModel.SetDramaAsRead(DramaCategory.GiftFromFairy, 1);
            game.GalleryModel.UpdateFavoriteMonsters(new[] { 2 });

            // No save call is made; the second model, over the same folder, still sees every
            // change above.
            var again = await StartAsync();

            Assert.Equal(150, again.ItemModel.Gold.Item);
            Assert.Equal(4, again.ItemModel.BaggageItems.Items.Single().ItemMaster.Id);
            Assert.Equal(1, again.DungeonModel.GetAchievedCount(1));
            Assert.Equal(1, again.DungeonModel.RankingStorage.Ranking[1].Single().Rank);
            Assert.Equal(1, again.ExpeditionModel.ExpeditionTicket.Item);
            Assert.Equal(1, again.ExpeditionModel.CurrentExpedition.Item.ExpeditionMaster.Id);
            Assert.Equal(0, again.ExpeditionModel.GetCompleteInstantlyRemainingCount(now));
            Assert.Equal(new[] { 12 }, again.ItemModel.GetHeadgearItems(1).Select(x => x.Id));
            Assert.False(again.ReadDramaModel.IsUnread(DramaCategory.GiftFromFairy, 1));
            Assert.Null(again.HomeModel.NextGiftFromFairyDramaId());
            Assert.Equal(new[] { 2 }, again.GalleryModel.FavoriteMonsters);
        }
    }
}
