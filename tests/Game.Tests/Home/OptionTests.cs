using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    /// <summary>
    /// The option menu of Home and the dialogs its rows open, as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class OptionTests
    {
        [Fact]
        public void TheOptionMenuKeepsTheSoundAndPushSettingsAndOpensSupportAndHowToPlay()
        {
            var dir = Start();
            ToHome();
            Click(TermDefinition.OptionMenuDialog.Title);
            Assert.NotNull(Dialog<OptionMenuDialog>());

            // Removing the ads is paid in the store, which declines: the row stays.
            Click("広告を消す");
            Click("_buyIAPButton");
            Assert.True(RunUntil(() => Screen().Contains(TermDefinition.PurchaseDialog.PaymentDeclinedMessage)));
            Settle();
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);
            Assert.NotNull(Find("広告を消す"));

            Click("サウンド設定");
            Find("_bgmSlider").GetComponent<Slider>().value = 0.3f;
            Click(TermDefinition.Common.Close);
            Click("プッシュ通知：OFF");
            Assert.NotNull(Find("プッシュ通知：ON"));
            Click("Google Play ゲーム：OFF");
            Assert.NotNull(Find("Google Play ゲーム：ON"));
            Assert.True(Social.localUser.authenticated);

            // Support and how to play close the menu as they open.
            Click("サポート");
            Assert.Null(Dialog<OptionMenuDialog>());
            Click(TermDefinition.SupportMenuDialog.Faq);
            Assert.Contains("セーブは自動で行われます。", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("遊び方");
            Assert.Contains("階段を降りて最下層を目指そう。", Screen());
            Click(TermDefinition.Common.Close);

            // A second start finds the settings as they were left.
            Start(dir);
            ToHome();
            Click(TermDefinition.OptionMenuDialog.Title);
            Assert.NotNull(Find("プッシュ通知：ON"));
            Click("サウンド設定");
            Assert.Equal(0.3f, Find("_bgmSlider").GetComponent<Slider>().value, 3);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheEndingAndTheOpeningPlayOnTheDungeonPageAndLeadBackHome()
        {
            Start();
            ToHome();
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("エンディングを見る");
            Assert.True(RunUntil(() => Screen().Contains("エンディング") && Dialog<OptionMenuDialog>() == null));
            Click(TermDefinition.DramaView.Skip);
            Assert.True(RunUntil(() => Find(TermDefinition.HomePage.Expedition) != null));
            Settle();

            // The opening leads into the tutorial again, and its clear back Home.
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("オープニングを見る");
            Assert.True(RunUntil(() => Find(TermDefinition.DramaView.Skip) != null));
            PlayOpeningAndTutorial();
            Assert.True(RunUntil(() => Find(TermDefinition.HomePage.Expedition) != null), Screen());
            Settle();
            Assert.Null(Dialog<ErrorDialog>());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Once the ad removal is paid for, the menu is built again without its row.
        /// </summary>
        [Fact]
        public void PayingForTheAdRemovalTakesItsRowOffTheMenu()
        {
            Start();
            ToHome();
            UnityEngine.Purchasing.UnityPurchasing.StandInPaysPurchases = true;
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("広告を消す");
            Click("_buyIAPButton");
            Assert.True(RunUntil(() => Find("広告を消す") == null && Find("サウンド設定") != null), Screen());
        }

        /// <summary>
        /// Push notifications follow the option: turned on while an expedition is under way, its end
        /// is scheduled; turned off, it is cancelled.
        /// </summary>
        [Fact]
        public void TurningPushNotificationsOnAndOffSchedulesAndCancelsTheExpeditionsEnd()
        {
            Start();
            ToHome();
            Click(TermDefinition.HomePage.Expedition);
            Click("はらっぱ");
            Click(TermDefinition.Common.Decide);
            Click(TermDefinition.Common.Close);
            AndroidJavaObject.Calls.Clear();

            Click(TermDefinition.OptionMenuDialog.Title);
            Click("プッシュ通知：OFF");
            Click("プッシュ通知：ON");
            Assert.Equal(new[] { "sendNotification", "cancelNotification" },
                AndroidJavaObject.Calls.Select(x => x.Split('(')[0].Split('.').Last()));
        }
    }
}
