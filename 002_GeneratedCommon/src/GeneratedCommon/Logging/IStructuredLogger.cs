/*
 * Declares a logger taking typed entries singly or in batches, and the log levels from Trace to
 * Off.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Logging
{
    public interface IStructuredLogger
    {
        void Log<T>(T entry);
        void Log<T>(IEnumerable<T> entries);
    }

    public enum LogLevel
    {
        Trace,
        Debug,
        Infomation,
        Warning,
        Error,
        Fatal,
        Off
    }
}
