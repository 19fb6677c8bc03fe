namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// What the debug overlay shows: the debug button and the frame rate, memory, build number
    /// and log readouts.
    /// </summary>
    public class DebugInfoViewModel
    {
        public bool IsDebug { get; set; }

        public bool IsFps { get; set; }

        public bool IsMemoryUsage { get; set; }

        public bool IsBuildNumber { get; set; }

        public bool ShowLog { get; set; }
    }
}
