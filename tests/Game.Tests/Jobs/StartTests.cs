using BrateVo.DotRike.Pages.Home;
using Xunit;

namespace Game.Tests.Jobs
{
    [Collection("Engine")]
    public class StartTests
    {
        /// <summary>
        /// A new player's START plays the opening and the tutorial (before its clear the title
        /// settings refuse the cloud save), then Home shows its help and the welcome gift.
        /// </summary>
        [Fact]
        public void StartLeadsANewPlayerThroughTheOpeningAndTheTutorialToHomeWithItsHelpAndTheWelcomeGiftFirst()
        {
            GameDriver.Start();
            GameDriver.Click("_settingButton");
            GameDriver.Click("クラウドに保存する");
            Assert.Contains(BrateVo.DotRike.TermDefinition.TitleSettingDialog.SaveToCloudIsTutorialNotClearedError, GameDriver.Screen());
            GameDriver.Click(BrateVo.DotRike.TermDefinition.Common.Close);
            GameDriver.Click(BrateVo.DotRike.TermDefinition.Common.Close);

            GameDriver.Click("_startButton");
            GameDriver.PlayOpeningAndTutorial();
            Assert.Contains("ここはおうちです。", GameDriver.Screen());
            GameDriver.Click(BrateVo.DotRike.TermDefinition.Common.Close);
            Assert.NotNull(GameDriver.Dialog<OneTimeGiftItemDialog>());
            GameDriver.Click("_closeButton");
            GameDriver.Click("_closeButton");
            Assert.Contains("ダンジョン", GameDriver.Screen());
            Assert.Empty(UnityEngine.EngineLoop.Errors);
        }
    }
}
