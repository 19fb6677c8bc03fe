/*
 * Runs page navigation for a subclass-supplied loop. RunAsync awaits RunAsyncInternal, then
 * disposes the current page and the navigator, rethrowing any captured error only after that
 * cleanup. NavigateAsync disposes the previous page, then queues the new navigation behind any
 * pending one and cancels that pending one's token. Each navigation runs through the stored
 * SynchronizationContext, has MainScene swap pages, and raises async events in order: Destroying,
 * NavigatedFrom, DataContextChanged and Loaded. Page disposal raises Disposing, then NavigatingTo,
 * and sends dispose exceptions to the Error observable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using TaskNavigation.Behaviours;
using UnityEngine;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using TaskStateMachine;
using MinimumThreadingBridge;
using TaskNavigation.GroupNavigation;
using SystemAsync;
using GeneratedCommon.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace TaskNavigation.Navigation
{
    public abstract class PageNavigatorBase
        : IPageNavigatorBase
    {
        protected internal MainSceneBase MainScene { get; set; }
        protected internal SynchronizationContext SynchronizationContext { get; set; }
        public IEnumerable<int> StateStack { get; protected set; }

        public async Task<GroupTransition> RunAsync(IEnumerable<int> stateStack, CancellationToken ct)
        {
            GroupTransition transition = default;
            // The error is held rather than thrown so the page and navigator are still disposed
            // when RunAsyncInternal fails.
            Exception error = default;
            try
            {
                transition = await RunAsyncInternal(stateStack, ct);
            }
            catch (Exception ex)
            {
                error = ex;
            }

            var before = CurrentPage;
            // A page that NavigateAsync already disposed is skipped via _disposedPage. The group
            // key is null when RunAsyncInternal threw, because transition then stays default.
            if (before != null && before != _disposedPage)
            {
                var groupKey = transition?.Key;
                await DisposePageAsync(before, groupKey);
            }

            // This runs after page disposal so the handler lists are still usable while Disposing
            // and NavigatingTo are raised.
            Dispose();
            if (error != null) throw error;
            return transition;
        }

        protected abstract Task<GroupTransition> RunAsyncInternal(IEnumerable<int> stateStack, CancellationToken ct);

        private AsyncHandlerList<NavigationEventArgs> _navigatedFrom = new AsyncHandlerList<NavigationEventArgs>();
        private AsyncHandlerList<NavigationEventArgs> _dataContextChanged = new AsyncHandlerList<NavigationEventArgs>();
        private AsyncHandlerList<NavigationEventArgs> _loaded = new AsyncHandlerList<NavigationEventArgs>();

        private AsyncHandlerList<NavigationEventArgs> _disposing = new AsyncHandlerList<NavigationEventArgs>();
        private AsyncHandlerList<NavigationEventArgs> _navigatingTo = new AsyncHandlerList<NavigationEventArgs>();
        private AsyncHandlerList<NavigationEventArgs> _destroying = new AsyncHandlerList<NavigationEventArgs>();

        /// <summary>
        /// Token source of the most recent navigation, kept so the next navigation or Dispose can
        /// cancel it.
        /// </summary>
        private CancellationTokenSource _lastCts;
        /// <summary>
        /// Task of the most recent navigation; the next navigation awaits it before starting.
        /// </summary>
        private Task _lastNavigation;
        /// <summary>
        /// Last page handed to DisposePageAsync by NavigateAsync, so RunAsync does not dispose it a
        /// second time.
        /// </summary>
        private PageViewBase _disposedPage;

        private Subject<NavigationErrorArg> _error = new Subject<NavigationErrorArg>();

        [SuppressMessage("Roslyn", "CA1068", Justification = "Task-based Navigatorでは、", MessageId = "CancellationToken")]
        private async Task DisposePageAsync(PageViewBase page, string newGroupKey = null)
        {
            // One argument instance is shared by the Disposing and NavigatingTo handlers.
            var eventArgs = new NavigationEventArgs(page, page.DataContext, newGroupKey);

            // リソースなどの破棄処理
            await _disposing.InvokeAsync(this, eventArgs);

            // エラーがあるとその先の処理が実行されないのを防ぐ
            try
            {
                (page as IDisposable)?.Dispose();
                // A page implementing both interfaces gets both Dispose and DisposeAsync called.
                if (page is SystemAsync.IAsyncDisposable asyncDisp)
                {
                    await asyncDisp.DisposeAsync();
                }
            }
            catch (Exception ex)
            {
                // The failure is reported with the group navigator's current key, and NavigatingTo
                // is still raised afterwards.
                _error.OnNext(new NavigationErrorArg(ex, MainScene.GroupNavigator.CurrentGroupKey, null));
            }

            await _navigatingTo.InvokeAsync(this, eventArgs);
        }

        /// <summary>
        /// GroupNavigatorを無視してページのナビゲーションを行う
        /// </summary>
        [SuppressMessage("Roslyn", "CA1068", Justification = "Task-based Navigatorでは、", MessageId = "CancellationToken")]
        public async Task<TPage> NavigateAsync<TPage>(object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            var before = CurrentPage;
            if (before != null && before != _disposedPage)
            {
                // The page is marked before the await, so a call arriving during disposal sees it
                // as already handled.
                _disposedPage = before;
                await DisposePageAsync(before);
            }

            var page = await NavigateAsyncInternal<TPage>(dataContext, ct);
            return page;
        }

        public PageViewBase CurrentPage { get; private set; }

        object IPageNavigatorBase.CurrentPage => CurrentPage;

        private Task<TPage> NavigateAsyncInternal<TPage>(object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            // Cancelling the previous source makes a still-running navigation stop at its next
            // cancellation check.
            _lastCts?.Cancel();
            _lastCts = ct.ToCancellationTokenSourceOneWay();
            var ct2 = _lastCts.Token;

            // The previous task is read before _lastNavigation is overwritten, so the new
            // navigation waits for the old one.
            var task = NavigateAsyncInternal<TPage>(_lastNavigation, dataContext, ct2);

            _lastNavigation = task;

            return task;
        }

        private async Task<TPage> NavigateAsyncInternal<TPage>(
            Task lastNavigation,
            object dataContext,
            CancellationToken ct)
            where TPage : PageViewBase
        {
            if (lastNavigation != null && !lastNavigation.IsCompleted)
            {
                try
                {
                    // Cancellation of the superseded navigation is expected and ignored; any other
                    // exception from it fails this navigation too.
                    await lastNavigation;
                }
                catch (OperationCanceledException)
                {
                }
            }

            if (MainScene == null) throw new NavigationUnrecoverableException("main scene not found", null);

            // Page creation and all page events run through the stored SynchronizationContext,
            // whatever thread the caller is on.
            var page = await SynchronizationContext.PostAsync(async () =>
            {
                var page2 = await NavigatePageAsync<TPage>(dataContext, ct);
                return page2;
            });
            return page;
        }

        private async Task<TPage> NavigatePageAsync<TPage>(object dataContext, CancellationToken ct)
            where TPage : PageViewBase
        {
            // MainScene calls back while replacing the page, and Destroying is raised with the
            // outgoing CurrentPage.
            var page = await MainScene.NavigateAsync<TPage>(() => this._destroying.InvokeAsync(this, new NavigationEventArgs(CurrentPage, dataContext, null)));

            await _navigatedFrom.InvokeAsync(this, new NavigationEventArgs(page, dataContext, null));

            await page.InitializedTask;

            // If cancellation hits before this point, CurrentPage keeps the previous page even
            // though MainScene already created the new one.
            ct.ThrowIfCancellationRequested();

            CurrentPage = page;
            // The page receives the token so its own data loading can observe cancellation.
            page.NavigationToken = ct;

            await page.SetDataContextAsync(dataContext);

            ct.ThrowIfCancellationRequested();

            await this._dataContextChanged.InvokeAsync(this, new NavigationEventArgs(page, dataContext, null));

            var loadedTask = page.LoadedAsync();
            // Awaiting is skipped for an already finished load.
            if (!loadedTask.IsCompleted)
            {
                await loadedTask;
            }

            ct.ThrowIfCancellationRequested();

            await this._loaded.InvokeAsync(this, new NavigationEventArgs(page, dataContext, null));

            return page;
        }

        /// <summary>
        /// Cancelling the last source stops any in-flight navigation, and clearing the task means
        /// no later navigation waits on it.
        /// </summary>
        protected virtual void Dispose()
        {
            _navigatedFrom.Dispose();
            _loaded.Dispose();

            _disposing.Dispose();
            _navigatingTo.Dispose();
            _error.Dispose();

            _lastNavigation = null;
            _lastCts?.Cancel();
        }

        /// <summary>
        /// Explicit interface members expose the handler lists as IAsyncEvent, so callers subscribe
        /// through the interface instead of invoking them.
        /// </summary>
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.NavigatedFrom => _navigatedFrom;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.DataContextChanged => _dataContextChanged;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Loaded => _loaded;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Disposing => _disposing;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.NavigatingTo => _navigatingTo;
        IAsyncEvent<NavigationEventArgs> IPageNavigatorBase.Destroying => _destroying;
        IObservable<NavigationErrorArg> IPageNavigatorBase.Error => _error;
    }
}
