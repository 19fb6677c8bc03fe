using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    /// <summary>
    /// Expeditions from Home, as the start runs them. The welcome gift brings two tickets; the
    /// data's "家のまわり" takes no time, "はらっぱ" thirty minutes.
    /// </summary>
    [Collection("Engine")]
    public class ExpeditionTests
    {
        static void OpenExpeditions() => Click(TermDefinition.HomePage.Expedition);

        /// <summary>
        /// Home shows again after the expedition's result, which the dungeon page shows.
        /// </summary>
        static void AwaitResult()
        {
            Assert.True(RunUntil(() => Dialog<ExpeditionResultDialog>() != null, 60), Screen() + Errors());
            Settle();
            Assert.NotNull(Dialog<ExpeditionResultDialog>());
        }

        static void BackHome()
        {
            Click(TermDefinition.Common.Close);
            Assert.True(RunUntil(() => Find(TermDefinition.HomePage.Expedition) != null, 60));
            Settle();
        }

        [Fact]
        public void AnExpeditionStartsWithATicketAndBringsItsRewardWhenTimeIsUp()
        {
            Start();
            ToHome();
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("プッシュ通知：OFF");
            Click(TermDefinition.Common.Close);
            AndroidJavaObject.Calls.Clear();

            OpenExpeditions();
            Assert.Contains(string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, 2), Screen());
            // One still locked opens nothing.
            Click("近くの森");
            Assert.Null(Dialog<ExpeditionDetailDialog>());

            Click("家のまわり");
            Click(TermDefinition.RewardListDialog.Title);
            Assert.Contains("パン", Screen());
            Assert.Contains("100.0%", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Decide);
            Assert.NotNull(Dialog<ExpeditionProgressDialog>());
            Assert.Contains("sendNotification", AndroidJavaObject.Calls.Single());
            Click(TermDefinition.Common.Close);

            // Its time is up: the next visit brings the result, through the dungeon page.
            OpenExpeditions();
            AwaitResult();
            Assert.Contains("パン", Screen());
            BackHome();
            Assert.Contains("cancelNotification", AndroidJavaObject.Calls.Last());
            OpenExpeditions();
            Assert.Contains(string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, 1), Screen());

            // "はらっぱ" needs two tickets: refused, with the ticket shop offered.
            Click("はらっぱ");
            Click(TermDefinition.Common.Decide);
            Assert.Contains(TermDefinition.HomePage.LackTicketFormat.Split('\r', '\n')[0], Screen());
            Click(TermDefinition.Common.BuyInAppPurchases);
            Assert.NotNull(Dialog<TicketShopDialog>());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// With no ad ready, finishing at once is granted after the code's message; it uses up the
        /// day's one instant finish.
        /// </summary>
        [Fact]
        public void FinishingAtOnceWithoutAReadyAdUsesTheDaysInstantFinish()
        {
            Start();
            ToHome();
            OpenExpeditions();
            Assert.Contains(string.Format(TermDefinition.ExpeditionSelectionDialog.AvailableCountsFormat, 1), Screen());
            Click("はらっぱ");
            Click(TermDefinition.Common.Decide);
            Assert.Contains("29:5", Screen());
            Click("_completeButton");
            Assert.Contains("動画広告が無くても即完了", Screen());
            Click(TermDefinition.Common.Close);
            AwaitResult();
            BackHome();
            OpenExpeditions();
            Assert.Contains(string.Format(TermDefinition.ExpeditionSelectionDialog.AvailableCountsFormat, 0), Screen());
            Assert.Contains(string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, 0), Screen());
        }
    }
}
