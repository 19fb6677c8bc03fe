/*
 * Tests how a view applies data contexts around its own asynchronous initialisation, using
 * AsyncView and SlowContext, whose gates let the test decide when initialisation and each
 * context's set-up finish. SetDataContextAsync waits for both before applying the context, cancels
 * the previous OnDataContextChangedAsync run, and is cancelled if the view is destroyed first.
 * Plain assignments made before initialisation collapse to the last one. A final test checks
 * data-bag lookups up the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.UI.Controls;
using Xunit;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class DataContextTests
    {
        [Fact]
        public void SetDataContextAsyncWaitsForInitialisationAndTheContextsOwnSetUp()
        {
            EngineLoop.Reset();
            var view = new GameObject().AddComponent<AsyncView>();
            view.DataContextChangedAsync.Subscribe((sender, dc) =>
            {
                view.Log.Add("event " + dc);
                return Task.CompletedTask;
            });
            var first = new SlowContext("first");
            // The first context's own set-up is released up front, so only the view's
            // initialisation holds the call back.
            first.Gate.SetResult(null);
            var set = view.SetDataContextAsync(first);

            // Until StartGate opens the view is not initialised, so three frames leave the call
            // pending and no context applied.
            EngineLoop.RunFrames(3);
            Assert.False(set.IsCompleted);
            Assert.Null(view.DataContext);
            view.StartGate.SetResult(null);
            Frames.Until(() => set.IsCompleted);
            Assert.Equal(TaskStatus.RanToCompletion, set.Status);
            Assert.Same(first, view.DataContext);
            // Initialisation comes first, then the DataContextChangedAsync subscribers, then the
            // view's own change handling.
            Assert.Equal(new[] { "initialised", "event first", "changed first" }, view.Log);

            // Initialised now: the next context's own set-up is still waited for, and the run of
            // OnDataContextChangedAsync for the old one is cancelled.
            var firstRun = view.ChangedToken;
            var second = new SlowContext("second");
            set = view.SetDataContextAsync(second);
            EngineLoop.RunFrames(3);
            Assert.Same(first, view.DataContext);
            second.Gate.SetResult(null);
            Frames.Until(() => set.IsCompleted);
            Assert.Same(second, view.DataContext);
            Assert.True(firstRun.IsCancellationRequested);
            Assert.False(view.ChangedToken.IsCancellationRequested);
        }

        [Fact]
        public void DataContextSetBeforeInitialisationTakesTheLastValueOnceInitialised()
        {
            EngineLoop.Reset();
            var view = new GameObject().AddComponent<AsyncView>();
            var changes = new List<object>();
            view.DataContextChanged.Subscribe(changes.Add);

            // Both assignments come before initialisation, and only the last should ever be
            // applied.
            view.DataContext = "a";
            view.DataContext = "b";
            EngineLoop.RunFrames(3);
            Assert.Null(view.DataContext);
            view.StartGate.SetResult(null);
            Frames.Until(() => view.DataContext != null);
            EngineLoop.RunUntil(() => { Thread.Sleep(1); return false; }, 20); // lets any later application land
            // There is one change, to "b"; "a" was never applied on its own.
            Assert.Equal(new object[] { "b" }, changes);
        }

        [Fact]
        public void DestroyBeforeInitialisationCancelsSetDataContextAsync()
        {
            EngineLoop.Reset();
            var view = new GameObject().AddComponent<AsyncView>();
            var set = view.SetDataContextAsync("x");
            EngineLoop.RunFrame();

            // The view is destroyed while SetDataContextAsync is still waiting for initialisation.
            UnityEngine.Object.Destroy(view.gameObject);
            EngineLoop.RunFrame();
            // Opening the gate afterwards must not revive the call: it ends cancelled, with no
            // context set and nothing logged.
            view.StartGate.SetResult(null);
            Frames.Until(() => set.IsCompleted);
            EngineLoop.RunFrames(3);
            Assert.True(set.IsCanceled);
            Assert.Null(view.DataContext);
            Assert.Empty(view.Log);
        }

        [Fact]
        public void DataBagFindsTheValueSetNearestAbove()
        {
            EngineLoop.Reset();
            var root = new GameObject("root").AddComponent<CommonPanel>();
            // A plain object with no panel sits between root and mid, and the lookup passes
            // through it.
            var plain = new GameObject("plain");
            plain.transform.SetParent(root.transform);
            var mid = new GameObject("mid").AddComponent<CommonPanel>();
            mid.transform.SetParent(plain.transform);
            var leaf = new GameObject("leaf").AddComponent<ItemView>();
            leaf.transform.SetParent(mid.transform);

            root.SetDataBagValue("key", 1);
            root.SetDataBagValue(new List<string> { "typed" });
            // Values are found by key or by type, two panels above the leaf.
            Assert.Equal((1, "typed"), (leaf.GetDataBagValue<int>("key"), leaf.GetDataBagValue<List<string>>()[0]));

            mid.SetDataBagValue("key", 2);
            // The nearer panel's value hides the root's for both leaf and mid, while root keeps
            // its own.
            Assert.Equal((2, 2, 1), (leaf.GetDataBagValue<int>("key"), mid.GetDataBagValue<int>("key"), root.GetDataBagValue<int>("key")));
            // A missing key gives null instead of throwing.
            Assert.Null(leaf.GetDataBagValue<string>("missing"));
        }
    }
}
