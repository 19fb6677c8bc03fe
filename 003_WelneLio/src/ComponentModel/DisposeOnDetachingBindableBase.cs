using System;
using System.Reactive.Disposables;
using GeneratedCommon.Data;

namespace WelneLio.ComponentModel
{
    /// <summary>
    /// A view model that knows whether views show it: a view attaches it by taking it as its data
    /// context and detaches it by taking another or being destroyed. The first attach calls
    /// OnFirstAttaching; when the last view detaches, OnLastDetaching runs and Disposables (with
    /// the interval updates) is disposed, ready to be filled again by the next first attach.
    /// </summary>
    public class DisposeOnDetachingBindableBase : BindableBase
    {
        private int _attachedCount;

        protected CompositeDisposable Disposables { get; } = new CompositeDisposable();

        internal void Attach()
        {
            if (_attachedCount++ == 0) OnFirstAttaching();
        }

        internal void Detach()
        {
            if (--_attachedCount > 0) return;
            OnLastDetaching();
            Disposables.Clear();
        }

        protected virtual void OnFirstAttaching()
        {
        }

        protected virtual void OnLastDetaching()
        {
        }

        /// <summary>
        /// Runs the update now and then once each interval of game time, until the last view
        /// detaches.
        /// </summary>
        protected void AddIntervalUpdate(Action update, TimeSpan interval)
        {
            Disposables.Add(TaskHelper.StartInterval(update, interval));
        }
    }
}
