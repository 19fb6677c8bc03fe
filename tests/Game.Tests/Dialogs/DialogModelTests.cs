using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using WelneLio.Storage;
using Xunit;

namespace Game.Tests.Dialogs
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The rules inside the dialog models, on the shipped data.
    /// </summary>
    public class DialogModelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test saves into its own folder, and Dispose
        /// deletes it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        async Task<GameModel> StartAsync()
        {
            var game = new GameModel(new LocalFolderStorage(_folder), JsonSerializerFactory.Instance);
            // Masters must be loaded before LoadSyncResult builds the models from the saved data.
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            return game;
        }

        [Fact]
        public void TheGalleryDetailBrowsesOnlyFoundItemsAndWrapsAround()
        {
            // Items 1 to 4, where item 2 has no achievement (not found) and is skipped by the
            // browsing.
            var contents = Enumerable.Range(0, 4)
                .Select(i => new ItemGallerySelectionContentModel(i, new ItemMaster(i + 1), i == 1 ? null : new GalleryAchievementItem(0, i + 1)))
                .ToArray();
            var model = new ItemGalleryDetailDialogModel(0, contents);

            Assert.True(model.NextButtonEnable);
            // From item 1 the next found item is 3, because 2 is skipped.
            model.AddIndex(1);
            Assert.Equal(3, model.ItemAchievement.ItemMasterId);
            model.AddIndex(1);
            // Past item 4 the index wraps back to item 1.
            model.AddIndex(1);
            Assert.Equal(1, model.ItemAchievement.ItemMasterId);
            // Going back from item 1 wraps to item 4.
            model.AddIndex(-1);
            Assert.Equal(4, model.ItemAchievement.ItemMasterId);
        }

        [Fact]
        public async Task SellingSellsThePickedSellableItemsForTheirTotal()
        {
            var game = await StartAsync();
            var items = game.ItemModel;
            foreach (var id in new[] { 4, 4, 5 }) items.AddToBaggage(items.CreateItem(id), 1);
            var model = new HomeItemSellingDialogModel(items, items.BaggageItems.Items.ToArray());
            // Nothing is selected at first, so the total is 0.
            Assert.Equal(0, model.TotalSellingPrice);

            model.SelectAll();
            var sellable = model.ContentModels.Where(x => x.CanSell).ToArray();
            Assert.Equal(sellable.Sum(x => x.SellingPrice), model.TotalSellingPrice);
            // Unsellable items can be selected but are listed apart and add nothing to the price.
            Assert.Equal(model.ContentModels.Where(x => !x.CanSell).Select(x => x.Item), model.SelectedUnsellableItems);

            var gold = items.Gold.Item;
            model.Sell();
            Assert.Equal(gold + sellable.Sum(x => x.SellingPrice), items.Gold.Item);
            // Only the sellable items leave the bag, and the selection is cleared after selling.
            Assert.Equal(model.ContentModels.Length - sellable.Length, items.BaggageItems.Items.Count());
            Assert.Equal(0, model.TotalSellingPrice);
        }

        [Fact]
        public async Task TheRankingMarksTheRunJustEndedOrSaysItIsOutside()
        {
            var game = await StartAsync();
            // The runs differ only in score and minute, for dungeon 1 and character 1.
            AdventureResult Run(int score, int minute) => new AdventureResult(dungeonMasterId: 1, characterMasterId: 1, resultType: DungeonResultType.Clear,
                score: score, elapsedSeconds: 60, date: new DateTimeOffset(2020, 4, 1, 10, minute, 0, TimeSpan.Zero));
            var first = Run(100, 0);
            game.DungeonModel.SaveAdventureResult(first);
            game.DungeonModel.SaveAdventureResult(Run(200, 1));

            var model = new AdventureResultSelectionDialogModel(game.DungeonModel, 1, first, game.Masters);
            Assert.Equal(2, model.ContentModels.Length);
            // The run the dialog was opened for is marked current, and its rank is the one shown
            // as the player's own.
            Assert.Equal(model.ContentModels.Single(x => x.IsCurrent).RankText, model.MyRankText);

            // An unsaved run scoring 1 falls below both saved runs and is reported as outside the
            // ranking.
            var outside = new AdventureResultSelectionDialogModel(game.DungeonModel, 1, Run(1, 2), game.Masters);
            Assert.Equal(TermDefinition.AdventureResultSelectionDialog.OutsideTheRanking, outside.MyRankText);

            var history = new AdventureResultSelectionDialogModel(game.DungeonModel);
            // History lists the earlier run last.
            Assert.Equal(first.Date, history.ContentModels.Last().AdventureResult.Date);
        }
    }
}
