/*
 * Page navigator driven by a StateMachine. A subclass fills a table of integer states with
 * AddState inside Initialize, and RunAsyncInternal tracks state changes, builds the table, then
 * runs the machine from the initial stack with Close as the end state. A state's transition
 * usually calls RunAsync to show or reuse a page of a given type, set its state and race the
 * page's own transition against an optional common transition, returning the resulting
 * TransitionKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskStateMachine;
using SystemAsync;
using TaskNavigation.Behaviours;
using GeneratedCommon.Tasks;

namespace TaskNavigation.Navigation
{
    public abstract class StateMachinePageNavigatorBase : PageNavigatorBase
    {
        StateMachine _sm = new StateMachine();

        /// <summary>
        /// Passed to the state machine as its end state.
        /// </summary>
        public const int Close = 0; // 【故意に】0は使わせない

        /// <summary>
        /// テーブルを構築します
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// 実際の処理。最初にInitialize()が呼ばれたのち、_sm.RunAsync()を返します。
        /// </summary>
        protected override Task<GroupTransition> RunAsyncInternal(IEnumerable<int> stateStack, CancellationToken ct)
        {
            _sm.StateChanged.Subscribe(stack => StateStack = stack); // stateStackを追跡
            // Initialize runs before RunAsync so the table is filled when the machine starts.
            Initialize();
            return _sm.RunAsync(ct, GetInitialState(stateStack), Close, SynchronizationContext);
        }

        /// <summary>
        /// 必要に応じて最初のステートスタックをオーバーライドするのに使ってください
        /// </summary>
        protected virtual IEnumerable<int> GetInitialState(IEnumerable<int> stateStack)
        {
            // By default the given stack is used unchanged.
            return stateStack;
        }

        /// <summary>
        /// _smにステートを追加します。ユーザーはこれを繰り返し呼び出してテーブルを構築します。
        /// </summary>
        /// <param name="stateId">ステートを識別する整数値</param>
        /// <param name="transition">遷移先を表示して返します</param>
        protected void AddState(int stateId, StateMachine.TransitionFunc transition)
        {
            _sm.Add(stateId, transition);
        }

        protected async Task<TransitionKey> RunAsync<TPage>(object dataContext, int? stateId, Func<TPage, Transition> transition, CancellationToken ct) where TPage : PageViewBase
        {
            // A new page is navigated to only when there is no current page or it is not a TPage;
            // otherwise the current page is reused as is.
            var page = this.CurrentPage == null || !(this.CurrentPage is TPage)
                ? await NavigateAsync<TPage>(dataContext: dataContext, ct: ct)
                : this.CurrentPage as TPage;
            await page.ChangeStateAsync(stateId);

            var localTransition = transition(page);
            var commonTransition = this.GetCommonTransition(dataContext, this);
            // With a common transition, both Transit functions are handed to First on a token
            // source linked one way to ct; without one, only the page's transition runs, on ct
            // directly.
            return await ((commonTransition != null
                ? ct.ToCancellationTokenSourceOneWay().First(localTransition.Transit, commonTransition.Transit)
                : localTransition.Transit(ct)));
        }

        /// <summary>
        /// Returning null here means no common transition, and an override supplies one for every
        /// page shown through RunAsync.
        /// </summary>
        protected virtual Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
        {
            return null;
        }

        /// <summary>
        /// ページを表示します
        /// </summary>
        /// <typeparam name="TPage">ページの型</typeparam>
        /// <param name="dataContext">データコンテキスト</param>
        /// <param name="transition">実際の処理です。この関数に渡されるTPageは必ずしもRunAsync()の中で作った新規のページではなく、既存のページかもしれません。</param>
        protected Task<TransitionKey> RunAsync<TPage>(object dataContext, Func<TPage, Transition> transition, CancellationToken ct) where TPage : PageViewBase
        {
            return this.RunAsync(dataContext: dataContext, stateId: null, transition: transition, ct: ct);
        }

        protected Task<TransitionKey> RunInPageAsync<TPage>(object dataContext, AsyncFunc<TransitionKey> func, CancellationToken ct) where TPage : PageViewBase
        {
            var transition = new Transition
            {
                Transition.Item(async ct0 =>
                {
                    // A null key from func becomes PageBack, so returning null steps back a page.
                    return await func(ct0) ?? TransitionKey.PageBack;
                })
            };
            // The page argument is ignored, and the same single-item transition is used whatever
            // page is shown.
            return this.RunAsync<TPage>(dataContext, null, page => transition, ct);
        }
        /// <summary>
        /// Same as the RunAsync overload without a stateId.
        /// </summary>
        protected Task<TransitionKey> RunInPageAsync<TPage>(object dataContext, Func<TPage, Transition> transition, CancellationToken ct) where TPage : PageViewBase
        {
            return this.RunAsync(dataContext, null, transition, ct);
        }
    }
}
