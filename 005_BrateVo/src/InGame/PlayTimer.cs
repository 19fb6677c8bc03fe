using System;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Play time of a run on the game clock: it runs only between Start and Stop, and a resumed
    /// run starts again from the time it had saved.
    /// </summary>
    public class PlayTimer
    {
        private float _startTime;
        private TimeSpan _stoppedTime;
        private bool _isRunning;

        public PlayTimer(TimeSpan initialTime)
        {
            _stoppedTime = initialTime;
        }

        public bool IsRunning { get { return _isRunning; } }

        public TimeSpan ElapsedTime
        {
            get { return _isRunning ? _stoppedTime + TimeSpan.FromSeconds(Time.time - _startTime) : _stoppedTime; }
        }

        public void Start()
        {
            if (_isRunning)
                return;
            _startTime = Time.time;
            _isRunning = true;
        }

        public void Stop()
        {
            _stoppedTime = ElapsedTime;
            _isRunning = false;
        }
    }
}
