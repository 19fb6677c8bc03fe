/*
 * Declares a logger taking a level and a message string.
 */
namespace GeneratedCommon.Logging
{
    public interface ILogger
    {
        void Log(
            LogLevel level,
            string message);
    }
}
