using System.Diagnostics;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Logs only in debug builds.
    /// </summary>
    public static class ConditionalDebug
    {
        [Conditional("DEBUG")]
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
