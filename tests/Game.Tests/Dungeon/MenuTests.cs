using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using Game.Tests.Jobs;
using Game.Tests.Masters;
using GeneratedCommon.Serialization.Json;
using InGame;
using WelneLio.Storage;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.DungeonRun
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The dungeon menu's entries, and a run lost with a weapon on, whose weapon the retrieval
    /// brings home.
    /// </summary>
    [Collection("Engine")]
    public class MenuTests
    {
        static void Menu(string entry)
        {
            EngineLoop.TapButton("Fire8");
            GameDriver.Settle();
            GameDriver.Click(entry);
        }

        static GameModel SavedGame() => new GameModel(new LocalFolderStorage(Environment.GetEnvironmentVariable("GAME_DATA_DIR")), JsonSerializerFactory.Instance);

        /// <summary>
        /// Start opens the menu: the foot with nothing there says so and takes no turn, the status
        /// names the character, the message log holds what was said, a setting flipped is saved
        /// on close, the monster gallery lists what the run may meet.
        /// </summary>
        [Fact]
        public void TheMenuShowsTheFootStatusLogAndGalleryAndSavesASetting()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            Menu(TermDefinition.DungeonMenuDialog.ShowFoot);
            Assert.Contains(TermDefinition.DungeonPage.ThereIsNothingOnYourFeet, sys.Msg.History.SelectMany(x => x));
            Assert.Equal(0, sys.DungeonTurnCount);

            Menu(TermDefinition.DungeonMenuDialog.ShowStatus);
            Assert.NotNull(GameDriver.Dialog<DungeonCharacterStatusDialog>());
            Assert.Contains("アリス", GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Close);
            Menu(TermDefinition.DungeonMenuDialog.ShowMessageHistory);
            Assert.Contains(TermDefinition.DungeonPage.ThereIsNothingOnYourFeet, GameDriver.Dialog<DungeonMessageHistoryDialog>().GetComponentsInChildren<UnityEngine.UI.Text>().Select(x => x.text));
            GameDriver.Click(TermDefinition.Common.Close);

            Menu(TermDefinition.DungeonMenuDialog.Setting);
            GameDriver.Click(string.Format(TermDefinition.DungeonSettingDialog.LeftHandSetting_LabelFormat, TermDefinition.DungeonSettingDialog.LeftHandSetting_Off));
            Assert.NotNull(GameDriver.Find(string.Format(TermDefinition.DungeonSettingDialog.LeftHandSetting_LabelFormat, TermDefinition.DungeonSettingDialog.LeftHandSetting_On)));
            GameDriver.Click(TermDefinition.Common.Close);
            Assert.True(SavedGame().OptionModel.IsLeftHanded);

            Menu(TermDefinition.GallerySelectionDialog.EnemyGallery);
            Assert.Contains("0/3", GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Close);
            Assert.Null(GameDriver.Dialog<TaskNavigation.Navigatables.Dialogs.DialogBase>());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Struck down with the sword on: the retrieval offers it for an ad, none is ready, so the
        /// game keeps it anyway; the run ends saved (as saved, not lost) and the sword is home.
        /// </summary>
        [Fact]
        public void ARunLostWithAWeaponOnBringsTheWeaponHome()
        {
            var sys = DungeonDriver.EnterFirstFloor(json => json.Replace("\"type\":5,\"hp\":6,\"exp\":2,\"atk\":2,", "\"type\":5,\"hp\":6,\"exp\":2,\"atk\":60,"));
            DungeonDriver.WalkTo(new Loc(3, 3));
            DungeonDriver.Pad("_itemButton");
            GameDriver.Click("木の剣");
            GameDriver.Click(TermDefinition.Common.Equipment);
            for (var i = 0; i < 40 && sys.Player.Hp > 0; i++)
                DungeonDriver.Pad("_steppingButton");

            Assert.True(GameDriver.RunUntil(() => GameDriver.Dialog<DungeonItemRetrievalDialog>() != null, 60), GameDriver.Screen());
            GameDriver.Settle();
            Assert.Contains("木の剣", GameDriver.Screen());
            GameDriver.Click(TermDefinition.ConfirmWatchMovieRewardDialog.Free);
            Assert.Contains(TermDefinition.DungeonItemRetrievalDialog.SoldOut, GameDriver.Screen());
            GameDriver.Click(TermDefinition.Common.Close);
            Assert.True(GameDriver.RunUntil(() => GameDriver.Dialog<AdventureResultSelectionDialog>() != null, 60), GameDriver.Screen());
            DungeonDriver.CloseDialogs();
            Assert.True(GameDriver.RunUntil(() => GameDriver.Find(TermDefinition.MemoriesDialog.Title) != null, 60));

            var game = SavedGame();
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            game.LoadSyncResult();
            Assert.Equal(DungeonResultType.Salvation, game.DungeonModel.RankingStorage.GetResults(1).Single().ResultType);
            Assert.Contains(game.ItemModel.BaggageItems.Items, x => x.ItemMasterId == 1);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
