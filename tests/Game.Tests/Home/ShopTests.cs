using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using UnityEngine;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    /// <summary>
    /// The shops of Home, medals and the purchase confirmation, as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class ShopTests
    {
        [Fact]
        public void GoldBuysUntilItIsShortAndMedalsComeByAdWhileTheStoreDeclines()
        {
            Start();
            ToHome();
            Click(TermDefinition.HomePage.Shop);
            Assert.Contains("道具屋ではゴールドでアイテムを買えます。", Screen());
            Click(TermDefinition.Common.Close);
            Click("80G");
            Click(TermDefinition.ShopPurchaseDialog.Purchase);
            Assert.Contains(string.Format(TermDefinition.ShopDialog.BuyMessageFormat, "木の盾"), Screen());
            Click(TermDefinition.Common.Close);
            Assert.Contains("20G", Screen());
            Click("80G");
            Click(TermDefinition.ShopPurchaseDialog.Purchase);
            Assert.Contains(TermDefinition.Common.NotEnoughGoldMessage, Screen());
            Click(TermDefinition.Common.Close);

            // The medal shop: no medals yet, and the store declines to be paid.
            Click(TermDefinition.ChargeShopDialog.Title);
            Click("20メダル");
            Click(TermDefinition.ShopPurchaseDialog.PurchaseWithCharge);
            Click("_buyMedalButton");
            Assert.Contains(TermDefinition.PurchaseDialog.NotEnoughMedalMessage, Screen());
            Click(TermDefinition.Common.Close);
            Click("_buyIAPButton");
            Assert.Contains(TermDefinition.PurchaseDialog.PaymentDeclinedMessage, Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);

            // No ad is ever ready: the code says so and gives the medal all the same.
            Click(TermDefinition.MedalDetailDialog.Title);
            Click("_contentButton");
            Assert.Contains(TermDefinition.MedalDetailDialog.SoldOut, Screen());
            Click(TermDefinition.Common.Close);
            Assert.Contains("0 → 1", Screen());
            Click(TermDefinition.Common.Close);

            // Tickets cost ten medals.
            Click(TermDefinition.HomePage.Expedition);
            Click(TermDefinition.ExpeditionSelectionDialog.BuyTicket);
            Click("探索チケット");
            Click("_buyMedalButton");
            Assert.Contains(TermDefinition.PurchaseDialog.NotEnoughMedalMessage, Screen());
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
