// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, WaitWhile, WaitUntil) and its coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Coroutine, AsyncOperation }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Wait m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal object m_WaitObject;
        internal bool m_Done;

        internal Coroutine() { }
    }

    internal sealed class CoroutineScheduler
    {
        private readonly List<Coroutine> m_Active = new List<Coroutine>();

        internal int Count { get { return m_Active.Count; } }

        internal void Clear() { m_Active.Clear(); }

        internal Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_GameObject == null || !owner.m_GameObject.m_IsLive || !owner.m_GameObject.activeInHierarchy || !owner.IsAlive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            m_Active.Add(co);
            Advance(co);
            return co;
        }

        internal void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in m_Active.Where(c => c.m_Owner == owner && c.m_Routine == routine).ToArray()) Finish(co, false);
        }

        internal void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && m_Active.Contains(co)) Finish(co, false);
        }

        internal void StopAll(MonoBehaviour owner)
        {
            foreach (var co in m_Active.Where(c => (object)c.m_Owner == owner).ToArray()) Finish(co, false);
        }

        private void Finish(Coroutine co, bool resumeWaiters)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            m_Active.Remove(co);
            if (!resumeWaiters) return;
            foreach (var waiter in m_Active.Where(c => c.m_Wait == Coroutine.Wait.Coroutine && c.m_WaitObject == co).ToArray())
                if (!waiter.m_Done) Advance(waiter);
        }

        /// <summary>Runs the coroutine until its next wait (or its end).</summary>
        private void Advance(Coroutine co)
        {
            co.m_Wait = Coroutine.Wait.None;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co, true); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.LogException(e);
                    Finish(co, true);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                var current = top.Current;
                co.m_WaitFrame = Time.frameCount;
                switch (current)
                {
                    case null:
                        co.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        co.m_Wait = Coroutine.Wait.Seconds;
                        co.m_WaitUntil = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        co.m_Wait = Coroutine.Wait.Coroutine;
                        co.m_WaitObject = other;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_Wait = Coroutine.Wait.AsyncOperation;
                        co.m_WaitObject = op;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        // Unity waits one frame for any other value.
                        co.m_Wait = Coroutine.Wait.NextFrame;
                        return;
                }
            }
        }

        private bool IsReady(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case Coroutine.Wait.NextFrame: return co.m_WaitFrame < Time.frameCount;
                case Coroutine.Wait.Seconds: return co.m_WaitFrame < Time.frameCount && Time.time >= co.m_WaitUntil;
                case Coroutine.Wait.Coroutine: return ((Coroutine)co.m_WaitObject).m_Done;
                case Coroutine.Wait.AsyncOperation: return ((AsyncOperation)co.m_WaitObject).isDone;
                default: return false;
            }
        }

        internal void ResumeAfterUpdate()
        {
            foreach (var co in m_Active.ToArray())
                if (!co.m_Done && IsReady(co)) Advance(co);
        }

        internal void ResumeEndOfFrame()
        {
            foreach (var co in m_Active.Where(c => c.m_Wait == Coroutine.Wait.EndOfFrame).ToArray())
                if (!co.m_Done && co.m_Wait == Coroutine.Wait.EndOfFrame) Advance(co);
        }
    }
}
