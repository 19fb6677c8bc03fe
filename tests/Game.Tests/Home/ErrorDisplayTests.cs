using System;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using Xunit;
using static Game.Tests.Jobs.GameDriver;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace Game.Tests.Home
{
    /// <summary>
    /// Errors that reach the application are shown in the error dialog, and the game goes on.
    /// </summary>
    [Collection("Engine")]
    public class ErrorDisplayTests
    {
        [Fact]
        public void AnExceptionShowsTheErrorDialogAndTheGameGoesOnWhereItWas()
        {
            Start();
            ToHome();

            // A cancellation is no error.
            Application.Current.ReportUnhandledException(new OperationCanceledException());
            Settle();
            Assert.Null(Dialog<ErrorDialog>());

            Application.Current.ReportUnhandledException(new AggregateException(new InvalidOperationException("a task broke")));
            Assert.True(RunUntil(() => Dialog<ErrorDialog>() != null && Screen().Contains("a task broke")));
            Click(TermDefinition.Common.Close);
            Assert.Null(Dialog<ErrorDialog>());
            Click(TermDefinition.HomePage.Expedition);
            Assert.NotNull(Dialog<ExpeditionSelectionDialog>());
        }

        [Fact]
        public void AFailingServerCallShowsTheErrorDialogAndTheTitleStartsAgain()
        {
            // The server answers the master version in a form the client cannot read.
            Start(serverData: x => x.Replace("\"master_version\":{\"version\":\"1\"}", "\"master_version\":[1]"));
            Assert.True(RunUntil(() => Dialog<ErrorDialog>() != null && Screen().Contains("タイトルに戻ります")));
            Settle();

            var first = Dialog<ErrorDialog>();
            Click(TermDefinition.Common.Close);
            Assert.True(RunUntil(() => Dialog<ErrorDialog>() != null && Dialog<ErrorDialog>() != first), "the title starts again, and fails again");
        }
    }
}
