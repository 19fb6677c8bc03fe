/*
 * Buffers help requests, each tagged with the game state in which it should be shown. Put adds
 * requests. Transfer(state) moves the matching requests into a separate play queue and keeps the
 * rest waiting. TakeHelps then drains the play queue. Transfer asserts that the play queue is
 * empty and TakeHelps asserts that it is not, so each transfer must be consumed before the next.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace InGame
{
    public class HelpQueue
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        public struct HelpRequest
        {
            public HelpRequest(int helpId, GameState nextGameState) : this()
            {
                this.HelpId = helpId;
                this.NextGameState = nextGameState;
            }

            public int HelpId { get; private set; }

            public GameState NextGameState { get; private set; }
        }

        Queue<HelpRequest> _requestQueue = new Queue<HelpRequest>();

        Queue<HelpRequest> _playQueue = new Queue<HelpRequest>();

        public HelpQueue() { }

        public bool ExistsPlayHelp { get { return _playQueue.Count > 0; } }

        public void Clear()
        {
            _requestQueue.Clear();
            _playQueue.Clear();
        }
        
        /// <summary>
        /// Returns false at once when nothing is pending. Otherwise the matching requests (Item1)
        /// are queued for play, and the request queue is rebuilt from the rest (Item2). It returns
        /// true only if at least one request matched targetGameState.
        /// </summary>
        public bool Transfer(GameState targetGameState)
        {
            if (_requestQueue.Count == 0) return false;

            Assert.IsTrue(_playQueue.Count == 0);
            var partition = _requestQueue.Partition(e => e.NextGameState == targetGameState);
            var remainingHelps = partition.Item2;
            var playHelps = partition.Item1;

            foreach (var help in playHelps)
            {
                _playQueue.Enqueue(help);
            }

            _requestQueue.Clear();
            foreach (var remainingHelp in remainingHelps)
            {
                _requestQueue.Enqueue(remainingHelp);
            }

            return _playQueue.Count > 0;
        }
        
        public void Put(int helpId, GameState nextGameState)
        {
            _requestQueue.Enqueue(new HelpRequest(helpId, nextGameState));
        }
        
        /// <summary>
        /// Returns the play requests in queue order and empties the play queue. Pending requests
        /// for other states are untouched.
        /// </summary>
        public HelpRequest[] TakeHelps()
        {
            Assert.IsTrue(_playQueue.Count > 0);
            var result = _playQueue.ToArray();
            _playQueue.Clear();
            return result;
        }
    }
    
}
