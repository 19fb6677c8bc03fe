/*
 * Starts two pieces of work through LoadingView and checks that loading stays on until both have
 * ended, whether they succeed or fail, and that LoadingOn returns the work's own task.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike.Pages;
using UnityEngine;
using Xunit;

namespace Game.Tests.Pages
{
    [Collection("Engine")]
    public class LoadingViewTests
    {
        [Fact]
        public void LoadingIsOnWhileAnyWorkRunsAndTheWorksOwnTaskIsGivenBack()
        {
            EngineLoop.Reset();
            var loading = new GameObject("Loading").AddComponent<LoadingView>();
            var first = new TaskCompletionSource<string>();
            var second = new TaskCompletionSource<string>();

            var task = loading.LoadingOn(_ => first.Task, CancellationToken.None);
            loading.LoadingOn(_ => second.Task, CancellationToken.None);
            // The call hands back first.Task itself, not a wrapper.
            Assert.Same(first.Task, (Task<string>)task);
            Assert.True(loading.IsLoading);

            first.SetResult("bought");
            // The frames let the view react: first is done but second still runs, so loading stays
            // on.
            EngineLoop.RunFrames(2);
            Assert.True(loading.IsLoading);
            second.SetException(new System.InvalidOperationException());
            EngineLoop.RunFrames(2);
            Assert.False(loading.IsLoading);
        }
    }
}
