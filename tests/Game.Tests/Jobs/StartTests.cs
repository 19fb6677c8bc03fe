using BrateVo.DotRike.Pages.Home;
using Xunit;

namespace Game.Tests.Jobs
{
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void StartLeadsFromTheTitleToHomeWithItsHelpAndTheWelcomeGiftFirst()
        {
            GameDriver.Start();
            GameDriver.Click("_startButton");
            GameDriver.Click(BrateVo.DotRike.TermDefinition.Common.Close);
            Assert.NotNull(GameDriver.Dialog<OneTimeGiftItemDialog>());
            GameDriver.Click("_closeButton");
            GameDriver.Click("_closeButton");
            Assert.Contains("ダンジョン", GameDriver.Screen());
            Assert.Empty(UnityEngine.EngineLoop.Errors);
        }
    }
}
