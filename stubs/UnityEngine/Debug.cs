// Stand-in for the Unity engine (UnityEngine.Debug, UnityEngine.StackTraceUtility): logs go to stderr, never to stdout.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>When false (env GAME_LOG=0), Log and LogWarning are quiet; errors and exceptions are always written.</summary>
        private static readonly bool s_Verbose = Environment.GetEnvironmentVariable("GAME_LOG") != "0";

        public static void Log(object message)
        {
            if (s_Verbose) Console.Error.WriteLine("[Log] " + message);
        }

        public static void LogWarning(object message)
        {
            if (s_Verbose) Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("[Exception] " + exception); }

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError("Assertion failed: " + message);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
    }
}
