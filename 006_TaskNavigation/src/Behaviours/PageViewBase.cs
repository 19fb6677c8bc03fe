/*
 * Lets navigation code await a page's load and state-change coroutines and receive the transition
 * key the page requests. Subclasses override LoadedIterator and ChangeStateIterator; a null
 * iterator means there is nothing to wait for. NavigateTo either pushes a key to current
 * subscribers or holds it until AwaitNavigatedTo collects it, so a request made before anyone
 * listens is not lost.
 */
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables;
using TaskStateMachine;
using UnityEngine;
using UnityEngine.UI;

namespace TaskNavigation.Behaviours
{
    public class PageViewBase : NavigatableViewBase
    {
        internal Task LoadedAsync()
        {
            var iteratior = LoadedIterator;
            return iteratior != null
                ? TaskHelper.StartCoroutine(iteratior)
                : Task.CompletedTask;
        }

        protected virtual IEnumerator LoadedIterator => null;

        internal Task ChangeStateAsync(int? stateId)
        {
            var iterator = ChangeStateIterator(stateId);
            return iterator != null
                ? TaskHelper.StartCoroutine(iterator)
                : Task.CompletedTask;
        }

        protected virtual IEnumerator ChangeStateIterator(int? stateId) => null;

        #region navigation

        private Subject<TransitionKey> _navigatedTo = new Subject<TransitionKey>();

        public IObservable<TransitionKey> NavigatedTo => _navigatedTo;

        protected void NavigateTo(TransitionKey key)
        {
            if (_navigatedTo.HasObservers)
                _navigatedTo.OnNext(key);
            else
                _transitionKey = key;
        }

        /// <summary>
        /// Holds a key requested while nobody observed NavigatedTo; a later request overwrites it,
        /// so only the last one is kept.
        /// </summary>
        private TransitionKey _transitionKey = TransitionKey.None;

        public Task<TransitionKey> AwaitNavigatedTo(CancellationToken ct)
        {
            // A pending key is handed out once and cleared; otherwise the task waits for the first
            // non-None key pushed after this call, with ct passed for cancellation.
            if (_transitionKey != TransitionKey.None)
            {
                var key = _transitionKey;
                _transitionKey = TransitionKey.None;
                return Task.FromResult(key);
            }

            return _navigatedTo
                .Where(x => x != TransitionKey.None)
                .ToFirstTask(ct);
        }

        #endregion
    }
}
