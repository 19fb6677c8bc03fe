/*
 * Checks the rules of HomeModel and ShopModel on the shipped data. Each test uses a fresh
 * GameModel over its own temp folder, built in the same order as in the GameModel tests: storage,
 * then masters, then LoadSyncResult. Run records one result of dungeon 1 by character 1, and the
 * trophy and bread rules depend on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using WelneLio.Storage;
using Xunit;

namespace Game.Tests.Home
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The rules of Home's arrival and shops, on the shipped data (the cave gives the trophy and
    /// asks for a review; five ads a day, all day; the medal shop sells the feathered hat).
    /// </summary>
    public class HomeRulesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder, which Dispose removes.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        async Task<GameModel> StartAsync()
        {
            var game = new GameModel(new LocalFolderStorage(_folder), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            return game;
        }

        static void Run(GameModel game, DungeonResultType result) => game.DungeonModel.SaveAdventureResult(new AdventureResult(dungeonMasterId: 1,
            characterMasterId: 1, resultType: result, elapsedSeconds: 60, date: new DateTimeOffset(2020, 4, 1, 10, 0, 0, TimeSpan.Zero)));

        [Fact]
        public async Task TheTrophyComesOnceAfterItsDungeonIsClearedAndTheReviewIsAskedUntilGiven()
        {
            var game = await StartAsync();
            var home = game.HomeModel;
            var cave = game.Masters.GetDungeon(1);

            // A retreat does not earn the trophy but a clear does, and once the trophy is set it
            // is not offered again.
            Run(game, DungeonResultType.Retreat);
            Assert.False(home.CanAcquireTrophy());
            Run(game, DungeonResultType.Clear);
            Assert.True(home.CanAcquireTrophy());
            home.SetAcquireTrophy();
            Assert.False(home.CanAcquireTrophy());
            Assert.True(home.IsAcquiredTrophy.Item);

            // The review is asked for after the cave until SetReviewed is called.
            Assert.True(home.IsShowReviewRequest(cave));
            home.SetReviewed();
            Assert.False(home.IsShowReviewRequest(cave));
        }

        [Fact]
        public async Task TheFairyHasBreadAgainAfterEachAdventureWhenTheBagHasRoom()
        {
            var game = await StartAsync();
            var home = game.HomeModel;

            // The bread is given once. After the retreat it is due again, but the bag holds the
            // first bread plus 19 more items, 20 in all, so AcquireBread fails while
            // CanAcquireBread stays true.
            Assert.True(home.AcquireBread(1));
            Assert.False(home.AcquireBread(1));
            Run(game, DungeonResultType.Retreat);
            for (var i = 0; i < 19; i++) game.ItemModel.AddToBaggage(game.ItemModel.CreateItem(5), 1);
            Assert.False(home.AcquireBread(1));
            Assert.True(home.CanAcquireBread);
        }

        [Fact]
        public async Task FiveAdsADayGiveAMedalEachUntilTheMedalLimit()
        {
            var game = await StartAsync();
            var shop = game.ShopModel;

            // There are five ad slots, none of them watched. Six calls with indexes 0 to 5 give 5
            // medals, so the call with index 5 adds none.
            Assert.Equal(new bool[5], shop.GetAdViewers());
            for (var i = 0; i < 6; i++) shop.WatchedAd(i);
            Assert.Equal(5, game.ItemModel.Medal.Item);
            Assert.All(shop.GetAdViewers(), Assert.True);
            DateTimeOffset next;
            Assert.True(shop.TryGetNextCampaignTime(out next));
            // The next campaign time is a midnight still to come.
            Assert.Equal(TimeSpan.Zero, next.TimeOfDay);
            Assert.True(next > DateTimeOffset.Now);

            // Medals stop at 9999, and at that limit the medal dialog's model offers no ad.
            game.ItemModel.AddMedal(10000);
            Assert.Equal(9999, game.ItemModel.Medal.Item);
            Assert.False(new MedalDetailDialogModel(game.Masters, game.ItemModel, shop).IsAdViewable);
        }

        [Fact]
        public async Task TheMedalShopSellsWhatACharacterWearsAndAPaidProductGivesIt()
        {
            var game = await StartAsync();
            var hat = game.Masters.GetShop(3);

            // Shops 3 and 4 sell things a character can wear, while shop 1's bread is not
            // wearable.
            Assert.True(game.ShopModel.CanEquipShopItem(hat));
            Assert.True(game.ShopModel.CanEquipShopItem(game.Masters.GetShop(4)));
            Assert.False(game.ShopModel.CanEquipShopItem(game.Masters.GetShop(1)));

            // The hat's product is refused when bought with gold here, while Purchase by its
            // product id grants headgear 12.
            Assert.False(game.ProductModel.PurchaseWithGold(((ShopMasterCharge)hat).ProductMaster));
            game.ProductModel.Purchase(((ShopMasterCharge)hat).ProductMasterId);
            Assert.True(game.ItemModel.IsAcquiredHeadgear(12));
        }
    }
}
