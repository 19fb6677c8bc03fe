using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Tells when the application is paused or quit, and when it comes back from a pause.
    /// </summary>
    public class ApplicationSuspend : MonoBehaviour, ISuspend
    {
        private readonly Subject<Null> _returnFromSuspend = new Subject<Null>();
        private readonly Subject<Null> _pausedOrQuitted = new Subject<Null>();

        public IObservable<Null> ReturnFromSuspend => _returnFromSuspend;

        public IObservable<Null> PausedOrQuitted => _pausedOrQuitted;

        private void OnApplicationPause(bool paused)
        {
            (paused ? _pausedOrQuitted : _returnFromSuspend).OnNext(null);
        }

        private void OnApplicationQuit()
        {
            _pausedOrQuitted.OnNext(null);
        }
    }
}
