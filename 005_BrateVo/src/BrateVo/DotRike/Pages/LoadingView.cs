using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using UnityEngine;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// The loading overlay: shown (and blocking the screen below) while any loading is on, however
    /// many overlap.
    /// </summary>
    public class LoadingView : MonoBehaviour, ILoading
    {
        [SerializeField]
        private GameObject _overlay = null;

        private int _count;

        public bool IsLoading => _count > 0;

        /// <summary>
        /// Starts the work with the overlay on, and gives back the work's own task; the overlay
        /// goes when the work ends, however it ends.
        /// </summary>
        public Task LoadingOn(AsyncAction starter, CancellationToken ct)
        {
            Change(1);
            Task task;
            try
            {
                task = starter(ct);
            }
            catch
            {
                Change(-1);
                throw;
            }
            EndOn(task);
            return task;
        }

        private async void EndOn(Task task)
        {
            await Task.WhenAny(task);
            Change(-1);
        }

        /// <summary>
        /// The overlay is on from each value of start to the next value of end, until ct is
        /// cancelled.
        /// </summary>
        public void LoadingOn<T>(IObservable<T> start, IObservable<T> end, CancellationToken cancellationToken)
        {
            var on = 0;
            var subscriptions = new CompositeDisposable(
                start.Subscribe(_ => { on++; Change(1); }),
                end.Subscribe(_ => { if (on > 0) { on--; Change(-1); } }));
            cancellationToken.Register(() =>
            {
                subscriptions.Dispose();
                Change(-on);
                on = 0;
            });
        }

        private void Change(int delta)
        {
            _count += delta;
            if (_overlay != null) _overlay.SetActive(IsLoading);
        }
    }
}
