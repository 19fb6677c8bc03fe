// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase): buttons and axes read from a state the host sets through EngineLoop.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static string[] s_JoystickNames = new string[0];
        private static readonly Dictionary<string, bool> s_Requested = new Dictionary<string, bool>();
        private static readonly HashSet<string> s_TapRelease = new HashSet<string>();
        private static readonly HashSet<string> s_Held = new HashSet<string>();
        private static readonly HashSet<string> s_Down = new HashSet<string>();
        private static readonly HashSet<string> s_Up = new HashSet<string>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, float> s_RequestedAxes = new Dictionary<string, float>();

        internal static void SetButton(string name, bool held) { s_Requested[name] = held; }

        internal static void Tap(string name)
        {
            s_Requested[name] = true;
            s_TapRelease.Add(name);
        }

        internal static void SetAxis(string name, float value) { s_RequestedAxes[name] = value; }

        /// <summary>Applies what the host asked for since the last frame.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            var releaseNow = new List<string>();
            foreach (var name in s_TapRelease)
                if (s_Held.Contains(name) && !s_Requested.ContainsKey(name)) releaseNow.Add(name);
            foreach (var name in releaseNow)
            {
                s_TapRelease.Remove(name);
                s_Requested[name] = false;
            }
            foreach (var pair in s_Requested)
            {
                if (pair.Value && s_Held.Add(pair.Key)) s_Down.Add(pair.Key);
                if (!pair.Value && s_Held.Remove(pair.Key)) s_Up.Add(pair.Key);
            }
            s_Requested.Clear();
            foreach (var pair in s_RequestedAxes) s_Axes[pair.Key] = pair.Value;
            s_RequestedAxes.Clear();
        }

        internal static void ResetState()
        {
            s_JoystickNames = new string[0];
            s_Requested.Clear();
            s_TapRelease.Clear();
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            s_RequestedAxes.Clear();
        }

        public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_Down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_Up.Contains(buttonName); }

        public static float GetAxis(string axisName)
        {
            return s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            var v = GetAxis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        public static string[] GetJoystickNames() { return (string[])s_JoystickNames.Clone(); }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }
    }
}
