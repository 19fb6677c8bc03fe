/*
 * Base for state-machine page navigators that holds one group model, given at construction, and
 * hands it to each page run. The Run helpers forward to the base class overloads with GroupModel
 * as the model, so subclasses pass only a transition or function and a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Behaviours;
using SystemAsync;
using TaskStateMachine;

namespace TaskNavigation.Navigation
{
    /// <summary>
    /// GroupModelを持つ
    /// </summary>
    public abstract class GroupModelStateMachinePageNavigatorBase<TGroupModel> : StateMachinePageNavigatorBase
    {
        /// <summary>
        /// Getter-only, so the reference is fixed after the constructor.
        /// </summary>
        protected TGroupModel GroupModel { get; }

        protected GroupModelStateMachinePageNavigatorBase(TGroupModel model)
        {
            this.GroupModel = model;
        }

        #region Run

        /// <summary>
        /// The transition callback receives the TPage instance.
        /// </summary>
        protected Task<TransitionKey> RunAsync<TPage>(Func<TPage, Transition> transition, CancellationToken ct)
            where TPage : PageViewBase
            => base.RunAsync<TPage>(GroupModel, transition: transition, ct: ct);

        /// <summary>
        /// Takes a function yielding the TransitionKey directly, not a page-to-transition mapping.
        /// </summary>
        protected Task<TransitionKey> RunInPageAsync<TPage>(AsyncFunc<TransitionKey> func, CancellationToken ct)
            where TPage : PageViewBase
            => base.RunInPageAsync<TPage>(GroupModel, func: func, ct: ct);

        protected Task<TransitionKey> RunInPageAsync<TPage>(Func<TPage, Transition> transition, CancellationToken ct)
            where TPage : PageViewBase
            => base.RunInPageAsync<TPage>(GroupModel, transition: transition, ct: ct);

        #endregion
    }
}
