// Stand-in for the Unity engine (UnityEngine.Animator and animation assets): a trigger or Play enters the state of that name and finishes at once, on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        internal float m_NormalizedTime;

        /// <summary>
        /// Plain string equality with the queued name. Unity hashes the argument and also accepts
        /// the layer-qualified path, such as "Base Layer.Name".
        /// </summary>
        public bool IsName(string name) { return m_Name == name; }
        public float length { get { return m_Length; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The art's controller, whose states are not known here: one blank clip.</summary>
        public AnimationClip[] animationClips { get; } = { new AnimationClip() };
    }

    public sealed class AnimationClip : Object
    {
    }

    public class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private AnimationClipPair[] m_Clips = new AnimationClipPair[0];
        private RuntimeAnimatorController m_Controller;

        /// <summary>The controller overridden: its clips, one pair each, none overridden yet.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; m_Clips = (value?.animationClips ?? new AnimationClip[0]).Select(c => new AnimationClipPair { originalClip = c }).ToArray(); }
        }

        [Obsolete("AnimatorOverrideController.clips property is deprecated. Use GetOverrides and ApplyOverrides instead.")]
        public AnimationClipPair[] clips
        {
            get { return m_Clips.Select(c => new AnimationClipPair { originalClip = c.originalClip, overrideClip = c.overrideClip }).ToArray(); }
            set { m_Clips = value ?? new AnimationClipPair[0]; }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = "";
            return o;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> s_Pending = new List<Animator>();

        private readonly List<string> m_Queued = new List<string>();
        private readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private AnimatorStateInfo m_Current = new AnimatorStateInfo { m_Name = "", m_NormalizedTime = 1f };

        /// <summary>The art's controller.</summary>
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        public AnimatorControllerParameter[] parameters
        {
            // Always empty, even after SetBool, SetFloat, SetInteger or SetTrigger. Unity lists
            // the controller's parameters.
            get { return new AnimatorControllerParameter[0]; }
        }

        /// <summary>Behaviours of the (absent) controller: one instance of each requested type, made on first request.</summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            var found = m_Behaviours.OfType<T>().FirstOrDefault();
            if (found != null) return found;
            if (typeof(T).IsAbstract) return null;
            found = ScriptableObject.CreateInstance<T>();
            m_Behaviours.Add(found);
            return found;
        }

        public void SetTrigger(string name)
        {
            m_Parameters[name] = true;
            Queue(name);
        }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }

        public void Play(string stateName) { Queue(stateName); }

        /// <summary>
        /// layerIndex is ignored, so every index reports the one current state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_Current; }

        private void Queue(string state)
        {
            m_Queued.Add(state);
            if (!s_Pending.Contains(this)) s_Pending.Add(this);
        }

        /// <summary>Called by the frame loop after Update: each queued state is entered and, having no length, exited.</summary>
        internal static void UpdateAll()
        {
            foreach (var a in s_Pending.ToArray())
            {
                if (!a) { s_Pending.Remove(a); continue; }
                if (!a.isActiveAndEnabled || !a.gameObject.m_IsLive) continue;
                s_Pending.Remove(a);
                var states = a.m_Queued.ToArray();
                a.m_Queued.Clear();
                foreach (var state in states)
                {
                    a.m_Parameters.Remove(state);
                    var info = new AnimatorStateInfo { m_Name = state, m_Length = 0f, m_NormalizedTime = 0f };
                    a.m_Current = info;
                    foreach (var b in a.m_Behaviours.ToArray()) Safe(() => b.OnStateEnter(a, info, 0));
                    info.m_NormalizedTime = 1f;
                    a.m_Current = info;
                    foreach (var b in a.m_Behaviours.ToArray()) Safe(() => b.OnStateExit(a, info, 0));
                }
            }
        }

        internal static void Clear() { s_Pending.Clear(); }

        private static void Safe(Action action)
        {
            try { action(); } catch (Exception e) { EngineLoop.LogException(e); }
        }
    }
}
