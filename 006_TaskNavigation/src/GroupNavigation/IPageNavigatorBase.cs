using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskStateMachine;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// The navigator of one page group: it runs the group's pages and ends with the way out to the
    /// next group (or null when the group closes).
    /// </summary>
    public interface IPageNavigatorBase
    {
        object CurrentPage { get; }

        /// <summary>
        /// The states the group was in, to start it again where it was.
        /// </summary>
        IEnumerable<int> StateStack { get; }

        Task<GroupTransition> RunAsync(IEnumerable<int> stateStack, CancellationToken ct);

        IAsyncEvent<NavigationEventArgs> NavigatedFrom { get; }
        IAsyncEvent<NavigationEventArgs> DataContextChanged { get; }
        IAsyncEvent<NavigationEventArgs> Loaded { get; }
        IAsyncEvent<NavigationEventArgs> Disposing { get; }
        IAsyncEvent<NavigationEventArgs> NavigatingTo { get; }
        IAsyncEvent<NavigationEventArgs> Destroying { get; }
        IObservable<NavigationErrorArg> Error { get; }
    }
}
