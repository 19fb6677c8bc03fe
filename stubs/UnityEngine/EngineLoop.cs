// Stand-in for the Unity engine's player loop: the host entry that runs frames (Start, Update, coroutines, posted continuations, LateUpdate, end-of-frame destroys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's frame loop, driven by the host program (the start) or a test.
    /// Call <see cref="RunFrame"/> (or RunFrames/RunUntil/RunUntilIdle) on one thread; that thread becomes
    /// the main thread and gets the engine's SynchronizationContext.
    /// </summary>
    public static class EngineLoop
    {
        private static Thread s_MainThread;
        private static readonly EngineSynchronizationContext s_Context = new EngineSynchronizationContext();
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> s_NextFrameActions = new List<Action>();
        private static readonly List<Exception> s_Errors = new List<Exception>();
        private static readonly Dictionary<string, MethodInfo> s_MessageCache = new Dictionary<string, MethodInfo>();
        internal static readonly CoroutineScheduler Coroutines = new CoroutineScheduler();
        private static bool s_InFrame;

        /// <summary>Seconds of game time one frame advances (default 1/30 s). No real waiting happens.</summary>
        public static float FrameStep { get; set; } = 1f / 30f;

        /// <summary>Exceptions thrown by messages, coroutines and posted continuations (Unity logs and goes on; so does this loop).</summary>
        public static IReadOnlyList<Exception> Errors { get { return s_Errors; } }

        public static void ClearErrors() { s_Errors.Clear(); }

        /// <summary>The thread that runs frames (the first one that touched the engine, or the one that called Reset).</summary>
        public static Thread MainThread { get { return s_MainThread; } }

        /// <summary>The main thread's SynchronizationContext: Post queues work for the next frame, Send runs inline on the main thread.</summary>
        public static SynchronizationContext SynchronizationContext { get { return s_Context; } }

        /// <summary>Nothing is pending: no posted continuation, coroutine, pending Start, async operation or destroy.</summary>
        public static bool IsIdle
        {
            get
            {
                return s_Context.Count == 0 && Coroutines.Count == 0 && s_NextFrameActions.Count == 0
                       && !s_StartQueue.Any(b => b.IsAlive && !b.m_Started && b.isActiveAndEnabled)
                       && s_DestroyQueue.Count == 0;
            }
        }

        // --- host API ------------------------------------------------------------------------

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            EnsureMainThread();
            if (s_InFrame) throw new InvalidOperationException("RunFrame called from inside a frame.");
            s_InFrame = true;
            try
            {
                // A frame here has no FixedUpdate, physics, rendering or OnGUI step, unlike
                // Unity's player loop, which runs all of these each frame.
                Time.BeginFrame(FrameStep);
                Input.BeginFrame();

                RunActions(s_NextFrameActions);
                RunPendingStarts();
                foreach (var b in s_Behaviours.ToArray())
                    if (b.IsAlive && b.m_Started && b.isActiveAndEnabled) Send(b, "Update");
                s_Context.RunQueued();
                Coroutines.ResumeAfterUpdate();
                Animator.UpdateAll();
                RunPendingStarts();
                foreach (var b in s_Behaviours.ToArray())
                    if (b.IsAlive && b.m_Started && b.isActiveAndEnabled) Send(b, "LateUpdate");
                UI.LayoutPass.RunLayout();
                Coroutines.ResumeEndOfFrame();
                // Destroys run after the WaitForEndOfFrame coroutines have resumed. Unity instead
                // carries out a destroy after the current Update loop but before rendering, and so
                // before end-of-frame coroutines.
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame). Returns false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            EnsureMainThread();
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        /// <summary>Runs frames until nothing is pending (see IsIdle). Returns false if maxFrames ran out first.</summary>
        public static bool RunUntilIdle(int maxFrames = 10000)
        {
            RunFrame();
            return RunUntil(() => IsIdle, maxFrames);
        }

        /// <summary>Destroys every live object and clears time, input, coroutines, the main-thread queue and the stand-ins' state (sign-in, purchases, caches); the calling thread becomes the main thread.</summary>
        public static void Reset()
        {
            s_MainThread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            foreach (var root in s_Roots.ToArray())
            {
                try { DestroyNow(root); } catch (Exception e) { LogException(e); }
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_DestroyQueue.Clear();
            s_NextFrameActions.Clear();
            s_Errors.Clear();
            Coroutines.Clear();
            s_Context.Clear();
            Time.Reset();
            Input.ResetState();
            Event.s_Queue.Clear();
            Random.Reset();
            Animator.Clear();
            EventSystems.EventSystem.ClearAll();
            Purchasing.UnityPurchasing.StandInPaysPurchases = false;
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.ResetInstance();
            SceneManager.ResetScenes();
            Resources.ResetCache();
            UI.LayoutPass.Clear();
        }

        /// <summary>What loading the build's scene of that index makes (the roots it creates in it), as the program doing the engine's part knows the scene.</summary>
        public static void SetBuildScene(int buildIndex, Action load) { SceneManager.s_BuildScenes[buildIndex] = load; }

        /// <summary>The live root GameObjects of all loaded scenes, in order (for printing the screen).</summary>
        public static GameObject[] GetRootGameObjects()
        {
            return s_Roots.Where(g => g.IsAlive).ToArray();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>Sends OnApplicationFocus(focused) to every active behaviour.</summary>
        public static void SendApplicationFocus(bool focused) { Broadcast("OnApplicationFocus", focused); }

        /// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit", null); }

        // --- input from the host -------------------------------------------------------------

        /// <summary>Makes Input.GetJoystickNames report one pad (the game then reads Fire1.. buttons and axes).</summary>
        public static void ConnectGamePad(string name = "Gamepad") { Input.s_JoystickNames = new[] { name }; }

        public static void DisconnectGamePad() { Input.s_JoystickNames = new string[0]; }

        /// <summary>Holds a virtual button ("Fire1", "Submit", …) from the next frame on: GetButtonDown is true in that frame.</summary>
        public static void PressButton(string buttonName) { Input.SetButton(buttonName, true); }

        /// <summary>Releases a held button from the next frame on: GetButtonUp is true in that frame.</summary>
        public static void ReleaseButton(string buttonName) { Input.SetButton(buttonName, false); }

        /// <summary>Presses a button for one frame, then releases it the frame after.</summary>
        public static void TapButton(string buttonName) { Input.Tap(buttonName); }

        /// <summary>Sets a virtual axis ("Horizontal", "Vertical") from the next frame on.</summary>
        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }

        /// <summary>Queues key presses for the focused input field (the EventSystem hands them to the selected object next frame).</summary>
        public static void TypeText(string text)
        {
            foreach (var ch in text ?? "") Event.Enqueue(ch == '\n' ? KeyCode.Return : KeyCode.None, ch == '\n' ? '\n' : ch);
        }

        /// <summary>Queues one key press (e.g. KeyCode.Return) for the focused input field.</summary>
        public static void PressKey(KeyCode key)
        {
            Event.Enqueue(key, key == KeyCode.Return || key == KeyCode.KeypadEnter ? '\n' : (char)0);
        }

        /// <summary>Clicks a UI object as a pointer would: pointer down, up and click go to the nearest handler up the hierarchy.</summary>
        public static bool Click(GameObject target)
        {
            EnsureMainThread();
            return EventSystems.ExecuteEvents.Click(target);
        }

        // --- main thread ----------------------------------------------------------------------

        internal static void EnsureMainThread()
        {
            if (s_MainThread == null) s_MainThread = Thread.CurrentThread;
            if (Thread.CurrentThread == s_MainThread && SynchronizationContext.Current != s_Context)
                SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        internal static void QueueNextFrame(Action action) { s_NextFrameActions.Add(action); }

        private static void RunActions(List<Action> list)
        {
            var items = list.ToArray();
            list.Clear();
            foreach (var a in items)
            {
                try { a(); } catch (Exception e) { LogException(e); }
            }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            s_Errors.Add(e);
            Debug.LogException(e);
        }

        // --- scene roots ----------------------------------------------------------------------

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        internal static IEnumerable<GameObject> LiveRoots()
        {
            return s_Roots.Where(g => g.IsAlive).ToArray();
        }

        internal static List<Transform> RootTransforms(Transform t)
        {
            var handle = t.m_GameObject.m_SceneHandle;
            return s_Roots.Where(g => g.m_SceneHandle == handle).Select(g => g.m_Transform).ToList();
        }

        internal static void SetRootSiblingIndex(Transform t, int index)
        {
            var go = t.m_GameObject;
            if (!s_Roots.Remove(go)) return;
            var same = s_Roots.Where(g => g.m_SceneHandle == go.m_SceneHandle).ToList();
            if (index < 0) index = 0;
            if (index >= same.Count) { s_Roots.Add(go); return; }
            s_Roots.Insert(s_Roots.IndexOf(same[index]), go);
        }

        /// <summary>Pre-order walk of an object and its descendants; inactive subtrees are skipped unless includeInactive.</summary>
        internal static IEnumerable<GameObject> Walk(GameObject root, bool includeInactive)
        {
            if (root == null) yield break;
            if (!includeInactive && !root.activeInHierarchy) yield break;
            var stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                var go = t.m_GameObject;
                if (go.m_Destroyed) continue;
                if (!includeInactive && !go.m_ActiveSelf) continue;
                yield return go;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static IEnumerable<Object> EnumerateLiveObjects(Type type, bool includeInactive)
        {
            foreach (var root in LiveRoots())
                foreach (var go in Walk(root, includeInactive).ToArray())
                {
                    if (type.IsInstanceOfType(go)) { yield return go; continue; }
                    foreach (var c in go.m_Components.ToArray())
                        if (type.IsInstanceOfType(c) && c.IsAlive) yield return c;
                }
        }

        // --- components and activation ---------------------------------------------------------

        private static bool IsEffectivelyActive(GameObject g)
        {
            return g.m_IsLive && !g.m_Destroyed && g.activeInHierarchy;
        }

        internal static Component AddComponent(GameObject go, Type type, bool sendMessages)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: " + type + " is not a concrete Component type.");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return MakeRectTransform(go);

            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && go.GetComponent(r) == null && !r.IsAbstract)
                        AddComponent(go, r, sendMessages);

            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (sendMessages && c is MonoBehaviour mb && IsEffectivelyActive(go)) ActivateBehaviour(mb);
            return c;
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform existing) return existing;
            var old = go.m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Children.AddRange(old.m_Children);
            foreach (var c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        private static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.IsAlive && mb.m_Enabled && !mb.m_OnEnableCalled && IsEffectivelyActive(mb.m_GameObject))
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
                if (!mb.m_Started && !s_StartQueue.Contains(mb)) s_StartQueue.Add(mb);
            }
        }

        private static void DeactivateBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Send(mb, "OnDisable");
        }

        private static void ActivateObject(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.IsAlive || mb.m_GameObject != g) continue;
                if (!IsEffectivelyActive(g)) return;
                ActivateBehaviour(mb);
            }
        }

        private static void DeactivateObject(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Coroutines.StopAll(mb);
                DeactivateBehaviour(mb);
            }
        }

        /// <summary>Applies a change to the hierarchy or active flags, then sends Awake/OnEnable/OnDisable for what changed.</summary>
        internal static void ChangeActive(GameObject go, Action change)
        {
            var before = Walk(go, true).Select(g => new KeyValuePair<GameObject, bool>(g, IsEffectivelyActive(g))).ToList();
            change();
            foreach (var pair in before)
            {
                var now = IsEffectivelyActive(pair.Key);
                if (now == pair.Value) continue;
                if (now) ActivateObject(pair.Key);
                else DeactivateObject(pair.Key);
            }
        }

        internal static void ChangeEnabled(Behaviour b, bool value)
        {
            b.m_Enabled = value;
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || !IsEffectivelyActive(b.m_GameObject)) return;
            if (value) ActivateBehaviour(mb);
            else DeactivateBehaviour(mb);
        }

        /// <summary>Makes a built (not live) hierarchy live: it becomes part of the scene and gets Awake/OnEnable.</summary>
        internal static void MakeLive(GameObject root)
        {
            ChangeActive(root, () =>
            {
                foreach (var g in Walk(root, true))
                {
                    g.m_IsLive = true;
                    if (root.m_Transform.m_Parent == null) g.m_SceneHandle = SceneManager.s_ActiveSceneHandle;
                    else g.m_SceneHandle = root.m_Transform.m_Parent.m_GameObject.m_SceneHandle;
                }
                if (root.m_Transform.m_Parent == null) AddRoot(root);
            });
        }

        internal static void Reparent(Transform t, Transform newParent, bool worldPositionStays)
        {
            if (newParent == t.m_Parent) return;
            if (newParent != null && newParent.IsChildOf(t))
            {
                Debug.LogError("SetParent: the new parent is a child of the object.");
                return;
            }
            var pos = t.position;
            var rot = t.rotation;
            var scale = t.lossyScale;
            var go = t.m_GameObject;
            ChangeActive(go, () =>
            {
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else RemoveRoot(go);
                t.m_Parent = newParent;
                if (newParent != null)
                {
                    newParent.m_Children.Add(t);
                    var pgo = newParent.m_GameObject;
                    foreach (var g in Walk(go, true))
                    {
                        g.m_SceneHandle = pgo.m_SceneHandle;
                        if (pgo.m_IsLive) g.m_IsLive = true;
                    }
                }
                else if (go.m_IsLive)
                {
                    AddRoot(go);
                }
                if (worldPositionStays)
                {
                    t.position = pos;
                    t.rotation = rot;
                    var ps = newParent != null ? newParent.lossyScale : Vector3.one;
                    t.m_LocalScale = new Vector3(ps.x != 0 ? scale.x / ps.x : 0, ps.y != 0 ? scale.y / ps.y : 0, ps.z != 0 ? scale.z / ps.z : 0);
                }
            });
            // Only the moved object gets OnTransformParentChanged here, and only while it is
            // active. Unity also sends it to every descendant, because each one's indirect parent
            // changed.
            SendMessageToObject(go, "OnTransformParentChanged");
        }

        // --- starts ---------------------------------------------------------------------------

        private static void RunPendingStarts()
        {
            for (int round = 0; round < 100 && s_StartQueue.Count > 0; round++)
            {
                var items = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (var mb in items)
                {
                    if (!mb.IsAlive || mb.m_Started || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
        }

        // --- destruction ----------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.m_DestroyPending && delay <= 0f) return;
                if (delay <= 0f) go.m_DestroyPending = true;
            }
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        private static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = s_DestroyQueue.Where(p => p.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                foreach (var p in due) s_DestroyQueue.Remove(p);
                foreach (var p in due)
                {
                    try { DestroyNow(p.Key); } catch (Exception e) { LogException(e); }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            if (obj is Component c) { DestroyComponent(c); return; }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            var subtree = Walk(go, true).ToList();
            foreach (var g in subtree)
                if (IsEffectivelyActive(g)) DeactivateObject(g);
            foreach (var g in subtree)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && mb.IsAlive) Send(mb, "OnDestroy");
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else RemoveRoot(go);
            foreach (var g in subtree)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        s_Behaviours.Remove(mb);
                    }
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            var go = c.m_GameObject;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                DeactivateBehaviour(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            if (go != null) go.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // --- messages ---------------------------------------------------------------------------

        private static MethodInfo FindMessage(Type type, string message, Type[] args)
        {
            var key = type.AssemblyQualifiedName + "::" + message;
            if (s_MessageCache.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (found != null && !found.IsGenericMethodDefinition) break;
                found = null;
            }
            s_MessageCache[key] = found;
            return found;
        }

        /// <summary>Calls a Unity message on a behaviour if its class (or a base) declares it; exceptions are logged.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null, bool hasArg = false)
        {
            var m = FindMessage(mb.GetType(), message, hasArg ? new[] { arg.GetType() } : Type.EmptyTypes);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, hasArg ? new[] { arg } : null);
                // Any message that returns an IEnumerator is started as a coroutine here. Unity
                // does this only for some messages, such as Start, and not for Awake or Update.
                if (result is System.Collections.IEnumerator routine && mb.IsAlive && mb.isActiveAndEnabled)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
        }

        internal static void SendMessageToObject(GameObject go, string message)
        {
            if (go == null || !IsEffectivelyActive(go)) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken && mb.isActiveAndEnabled) Send(mb, message);
        }

        private static void Broadcast(string message, object arg)
        {
            EnsureMainThread();
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.IsAlive && mb.isActiveAndEnabled) Send(mb, message, arg, arg != null);
        }
    }
}
