/*
 * Drives the running game through GameDriver's helpers to check the dialogs Home opens on arrival.
 * These are the help, the first gift, the daily gift and the fairy's bread, and after a dungeon,
 * the review request and the trophy. Start returns the save folder, and Start(dir) starts the game
 * again on that folder, which is how each test checks what a later arrival shows.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio.Storage;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// What Home shows on arrival, as the start runs it.
    /// </summary>
    [Collection("Engine")]
    public class ArrivalTests
    {
        [Fact]
        public void HomeShowsItsHelpAndTheGiftsOnArrivalAndTheFairysBreadOnce()
        {
            // A new save: the start button leads through the opening and the tutorial to Home's
            // first arrival.
            var dir = Start();
            Click("_startButton");
            PlayOpeningAndTutorial();
            Assert.Contains("ここはおうちです。", Screen());
            Click(TermDefinition.Common.Close);
            Assert.Contains("はじめてのおくりもの", Screen());
            Assert.Contains("100ゴールド", Screen());
            Click("_closeButton");
            Assert.Contains("毎日のおくりもの", Screen());
            Click("_closeButton");
            // Once the three dialogs are closed none is left, and the first gift's 100 gold shows
            // as 100G.
            Assert.Null(Dialog<DialogBase>());
            Assert.Contains("100G", Screen());

            // The fairy's bread, after its story; asked again before an adventure, only a hint.
            Click(TermDefinition.HomePage.Fairy);
            Click("_eventTrigger");
            Assert.NotNull(Dialog<GotBreadDialog>());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.HomePage.Fairy);
            Click("_eventTrigger");
            // Asked a second time, before any adventure, the fairy opens no bread dialog.
            Assert.Null(Dialog<GotBreadDialog>());

            // The same day again: neither the help nor a gift.
            Start(dir);
            Click("_startButton");
            Assert.Null(Dialog<DialogBase>());
            // The engine reported no errors through both starts.
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AfterARetreatHomeAsksForAReviewAndAfterAClearShowsTheTrophyOnce()
        {
            var dir = Start();
            ToHome();
            Click(TermDefinition.HomePage.Dungeon);
            Click("はじまりの洞窟");
            Click(TermDefinition.Common.Confirmation);
            Click(TermDefinition.DungeonConfirmationDialog.GoDungeon);
            Click(TermDefinition.Common.Close);
            Click("_menuButton");
            Click(TermDefinition.DungeonMenuDialog.GiveUp);
            Click(TermDefinition.Common.Ok);
            Click(TermDefinition.Common.Ok);
            Click(TermDefinition.Common.Close);
            // A retreat from the cave is enough for the review request, and answering it closes
            // every dialog.
            Assert.Contains(TermDefinition.HomeView.ConfirmReviewRequest, Screen());
            Click(TermDefinition.HomeView.ToReview);
            Assert.Null(Dialog<DialogBase>());

            // The cave cleared (as the saved game keeps it): the next arrival shows the trophy, once.
            var game = new GameModel(new LocalFolderStorage(dir), JsonSerializerFactory.Instance);
            // Task.Run moves the load onto the thread pool, so Wait blocks this thread without the
            // load needing to continue on it.
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            game.LoadSyncResult();
            game.DungeonModel.SaveAdventureResult(new AdventureResult(dungeonMasterId: 1, characterMasterId: 1, resultType: DungeonResultType.Clear, elapsedSeconds: 60, date: DateTimeOffset.Now));
            Start(dir);
            Click("_startButton");
            Assert.Contains(TermDefinition.ImageDialog.TitleTrophy, Screen());
            Click(TermDefinition.Common.Close);
            Assert.True(Find("_trophyButton").GetComponent<Button>().interactable);
            // A third start shows no dialog, because the trophy comes only once.
            Start(dir);
            Click("_startButton");
            Assert.Null(Dialog<DialogBase>());
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
