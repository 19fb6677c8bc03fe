using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    /// <summary>
    /// The EXP boost of Home and the credits, as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class BoostAndCreditTests
    {
        [Fact]
        public void TheBoostStartsWithoutAReadyAdIsRefusedForWantOfMedalsAndEndsOnRequest()
        {
            Start();
            ToHome();
            Click("_boostButton");
            Assert.NotNull(Dialog<ExpBoostDialog>());

            // Bought with medals, which a new player has none of.
            Click(TermDefinition.Common.BuyInAppPurchases);
            Click("_buyMedalButton");
            Assert.Contains(TermDefinition.PurchaseDialog.NotEnoughMedalMessage, Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);

            // No ad is ever ready: the boost is given anyway, after the code's message.
            Click(TermDefinition.ExpBoostDialog.Free);
            Assert.Contains("動画広告が無くてもブーストを有効に", Screen());
            Click(TermDefinition.Common.Close);
            Assert.Null(Dialog<ExpBoostDialog>());
            Assert.Contains("ブースト発動しました。", Screen());
            Click(TermDefinition.Common.Close);

            // While it lasts, the button offers to end it.
            Click("_boostButton");
            Assert.Contains(TermDefinition.HomeView.ConfirmRemoveBoost.Split('\r', '\n')[0], Screen());
            Click(TermDefinition.Common.Ok);
            Assert.Contains(TermDefinition.HomeView.BoostEnd, Screen());
            Click(TermDefinition.Common.Close);
            Click("_boostButton");
            Assert.NotNull(Dialog<ExpBoostDialog>());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheCreditsPlayFromTheOptionMenuWhichComesBackAfterThem()
        {
            Start();
            ToHome();
            Click(TermDefinition.OptionMenuDialog.Title);
            Click("クレジット");
            Assert.NotNull(Dialog<CreditTitleDialog>());
            Assert.Contains("Produced by", Screen());
            Assert.Equal(0, Dialog<OptionMenuDialog>().GetComponent<CanvasGroup>().alpha);

            Click("Close");
            Assert.Null(Dialog<CreditTitleDialog>());
            Assert.Equal(1, Dialog<OptionMenuDialog>().GetComponent<CanvasGroup>().alpha);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
