using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using Xunit;

namespace Game.Tests.UI
{
    public class ItemView : CommonView
    {
    }

    /// <summary>An async view whose start waits for StartGate and which logs its hooks.</summary>
    public class AsyncView : AsyncFrameworkElement
    {
        public readonly TaskCompletionSource<object> StartGate = new TaskCompletionSource<object>();
        public readonly List<string> Log = new List<string>();
        public CancellationToken ChangedToken;

        protected override Task StartAsync(CancellationToken ct) => StartGate.Task;

        protected override void OnInitialized(CancellationToken ct) => Log.Add("initialised");

        protected override Task OnDataContextChangedAsync(CancellationToken ct)
        {
            ChangedToken = ct;
            Log.Add("changed " + DataContext);
            return Task.CompletedTask;
        }
    }

    /// <summary>A data context whose own set-up finishes when Gate does.</summary>
    public class SlowContext : IAsyncInitializable
    {
        public readonly TaskCompletionSource<object> Gate = new TaskCompletionSource<object>();
        readonly string _name;

        public SlowContext(string name) { _name = name; }

        public Task InitializeAsync(CancellationToken ct) => Gate.Task;

        public override string ToString() => _name;
    }

    static class Frames
    {
        /// <summary>
        /// Runs frames until the condition holds, sleeping a millisecond between frames so work
        /// finished on the thread pool can post back; fails after 5000 frames.
        /// </summary>
        public static void Until(Func<bool> condition) =>
            Assert.True(EngineLoop.RunUntil(() =>
            {
                if (condition()) return true;
                Thread.Sleep(1);
                return false;
            }, 5000), "the condition was not reached");
    }
}
