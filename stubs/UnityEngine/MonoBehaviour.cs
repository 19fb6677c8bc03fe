// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): script base class with coroutines; messages are sent by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.Coroutines.StopAll(this);
        }
    }
}
