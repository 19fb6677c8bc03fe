using BrateVo.DotRike.Pages.Home;
using Xunit;

namespace Game.Tests.Jobs
{
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void StartLeadsFromTheTitleToHomeWithTheWelcomeGiftFirst()
        {
            GameDriver.Start();
            GameDriver.Click("_startButton");
            Assert.NotNull(GameDriver.Dialog<OneTimeGiftItemDialog>());
            GameDriver.Click("_closeButton");
            GameDriver.Click("_closeButton");
            Assert.Contains("ダンジョン", GameDriver.Screen());
            Assert.Empty(UnityEngine.EngineLoop.Errors);
        }
    }
}
