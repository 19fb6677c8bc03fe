/*
 * Checks the lifetime of a DisposeOnDetachingBindableBase model shared by two views as their data
 * context. Set-up runs once, when the first view takes the model, and teardown runs when the last
 * view lets it go. The one-second update counts only while the model is attached.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using WelneLio.ComponentModel;
using Xunit;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class ViewModelTests
    {
        /// <summary>
        /// Logs its attach hooks. Set-up registers a disposable that logs on disposal and an update
        /// that counts.
        /// </summary>
        class Model : DisposeOnDetachingBindableBase
        {
            public readonly List<string> Log = new List<string>();
            public int Updates;

            protected override void OnFirstAttaching()
            {
                Log.Add("first");
                Disposables.Add(Disposable.Create(() => Log.Add("disposed")));
                AddIntervalUpdate(() => Updates++, TimeSpan.FromSeconds(1));
            }

            protected override void OnLastDetaching() => Log.Add("last");
        }

        [Fact]
        public void AModelIsAttachedWhileAnyViewShowsItAndUpdatesEachSecondMeanwhile()
        {
            EngineLoop.Reset();
            var model = new Model();
            var one = new GameObject().AddComponent<ItemView>();
            var two = new GameObject().AddComponent<ItemView>();
            // The views are initialised first because the assertions right after each assignment
            // expect the hooks to have run already.
            Frames.Until(() => one.InitializedTask.IsCompleted && two.InitializedTask.IsCompleted);

            one.DataContext = model;
            two.DataContext = model;
            Assert.Equal(new[] { "first" }, model.Log);
            EngineLoop.RunFrames(31);
            Assert.Equal(2, model.Updates);

            // Dropping the model from one view is not the last detach while the other view still
            // shows it.
            one.DataContext = "other";
            Assert.Equal(new[] { "first" }, model.Log);
            UnityEngine.Object.Destroy(two.gameObject);
            Frames.Until(() => model.Log.Count > 1);
            // "last" before "disposed" shows that OnLastDetaching runs before the registered
            // disposables are disposed.
            Assert.Equal(new[] { "first", "last", "disposed" }, model.Log);
            EngineLoop.RunFrames(61);
            Assert.Equal(2, model.Updates);

            one.DataContext = model;
            // Attaching again counts one update at once, with no frame run.
            Assert.Equal(3, model.Updates);
        }
    }
}
