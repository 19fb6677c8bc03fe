/*
 * Process-wide singleton that publishes reported unhandled exceptions to subscribers and stores a
 * SynchronizationContext chosen by the host. The context stays null until
 * SetSynchronizationContext is called.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;

namespace GeneratedCommon.ApplicationModel
{
    public class Application
    {
        public static Application Current { get; } = new Application();
        Subject<Exception> _unhandledException = new Subject<Exception>();

        Application()
        {
        }

        public IObservable<Exception> UnhandledException => _unhandledException;

        public void ReportUnhandledException(Exception ex) => _unhandledException.OnNext(ex);

        public SynchronizationContext SynchronizationContext { get; private set; }
        
        public void SetSynchronizationContext(SynchronizationContext context)
        {
            SynchronizationContext = context;
        }
    }
}
