// Stand-in for the Unity engine (UnitySynchronizationContext): Post queues work for the next frame step, Send runs inline on the main thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class EngineSynchronizationContext : SynchronizationContext
    {
        private readonly object m_Gate = new object();
        private List<KeyValuePair<SendOrPostCallback, object>> m_Queue = new List<KeyValuePair<SendOrPostCallback, object>>();

        public override SynchronizationContext CreateCopy() { return this; }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (m_Gate) m_Queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == EngineLoop.MainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim(false))
            {
                Exception error = null;
                Post(s =>
                {
                    try { d(s); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, state);
                done.Wait();
                if (error != null) throw error;
            }
        }

        internal int Count
        {
            get { lock (m_Gate) return m_Queue.Count; }
        }

        internal void Clear()
        {
            lock (m_Gate) m_Queue.Clear();
        }

        /// <summary>Runs what was queued before this call; work posted while running waits for the next frame.</summary>
        internal void RunQueued()
        {
            List<KeyValuePair<SendOrPostCallback, object>> items;
            lock (m_Gate)
            {
                items = m_Queue;
                m_Queue = new List<KeyValuePair<SendOrPostCallback, object>>();
            }
            foreach (var item in items)
            {
                try { item.Key(item.Value); }
                catch (Exception e) { EngineLoop.LogException(e); }
            }
        }
    }
}
