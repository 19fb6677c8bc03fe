// Stand-in for the Unity engine (UnityEngine.AsyncOperation, ResourceRequest, AssetBundleRequest): completes on the frame loop and can be awaited.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private List<Action> m_Continuations;
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Only 0 before completion and 1 after, unlike Unity, which reports fractional progress
        /// while loading.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_IsDone) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        /// <summary>Runs the work at the start of the next frame, then completes.</summary>
        internal void CompleteNextFrame(Action work)
        {
            // Every operation finishes at the start of the next frame here, whereas in Unity
            // completion can take any number of frames.
            EngineLoop.QueueNextFrame(() =>
            {
                try { work?.Invoke(); }
                finally { Complete(); }
            });
        }

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            var c = m_Completed;
            m_Completed = null;
            try { c?.Invoke(this); } catch (Exception e) { EngineLoop.LogException(e); }
            var list = m_Continuations;
            m_Continuations = null;
            if (list == null) return;
            foreach (var k in list)
            {
                try { k(); } catch (Exception e) { EngineLoop.LogException(e); }
            }
        }

        public Awaiter GetAwaiter() { return new Awaiter(this); }

        /// <summary>Lets code `await` an AsyncOperation; the continuation runs on the frame loop when it completes.</summary>
        public struct Awaiter : INotifyCompletion
        {
            private readonly AsyncOperation m_Operation;

            internal Awaiter(AsyncOperation operation) { m_Operation = operation; }

            public bool IsCompleted { get { return m_Operation.m_IsDone; } }

            public void OnCompleted(Action continuation)
            {
                if (m_Operation.m_IsDone) { continuation(); return; }
                (m_Operation.m_Continuations ?? (m_Operation.m_Continuations = new List<Action>())).Add(continuation);
            }

            public void GetResult() { }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal Object[] m_AllAssets;

        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_AllAssets ?? new Object[0]; } }
    }
}
