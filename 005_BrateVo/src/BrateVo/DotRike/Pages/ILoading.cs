/*
 * Declares a loading indicator. One overload awaits an AsyncAction under a cancellation token, the
 * other follows paired start and end observables, and IsLoading reports whether loading is active.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace BrateVo.DotRike.Pages
{
    public interface ILoading
    {
        Task LoadingOn(AsyncAction starter, CancellationToken ct);
        void LoadingOn<T>(IObservable<T> start, IObservable<T> end, CancellationToken cancellationToken);
        bool IsLoading { get; }
    }
}
