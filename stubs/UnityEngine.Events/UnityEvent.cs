// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): listener lists invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract int ListenerCount { get; }

        public abstract void RemoveAllListeners();

        /// <summary>
        /// This is always 0, as this stub holds no Inspector-set listeners, which Unity counts.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        internal override int ListenerCount { get { return m_Calls.Count; } }

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        /// <summary>
        /// This removes one match, while Unity removes every registration of that target and
        /// method.
        /// </summary>
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

        public override void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke()
        {
            foreach (var call in m_Calls.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        internal override int ListenerCount { get { return m_Calls.Count; } }

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }

        public override void RemoveAllListeners() { m_Calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in m_Calls.ToArray()) call(arg0);
        }
    }
}
