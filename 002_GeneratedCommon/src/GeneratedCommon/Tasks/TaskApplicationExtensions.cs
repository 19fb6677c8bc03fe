/*
 * Starts tasks without awaiting them at the call site and routes any fault to
 * Application.Current.ReportUnhandledException. Awaiting the ContinueWith task never rethrows, so
 * the fault is read from the captured t.Exception instead. A canceled task has a null Exception,
 * so nothing is reported for it.
 */
using System;
using System.Threading.Tasks;
using GeneratedCommon.ApplicationModel;

namespace GeneratedCommon.Tasks {
    public static class TaskApplicationExtensions {
        public static async void FireAndForget(this Task task) {
            if (task == null)
                return;

            Exception ex = null;
            await task.ContinueWith(t => ex = t.Exception);
            if (ex != null)
                Application.Current.ReportUnhandledException(ex);
        }

        /// <summary>
        /// onComplete runs only when the task is null or ran to completion. A faulted task is
        /// reported instead, and a canceled task gets neither.
        /// </summary>
        public static async void Fire(this Task task, Action<Task> onComplete) {
            Exception ex = null;
            if (task != null)
                await task.ContinueWith(t => ex = t.Exception);

            if (ex != null)
                Application.Current.ReportUnhandledException(ex);
            else if (task == null || task.Status == TaskStatus.RanToCompletion)
                onComplete(task);
        }

        public static async void Fire<T>(this Task<T> task, Action<Task<T>> onComplete) {
            Exception ex = null;
            if (task != null)
                await task.ContinueWith(t => ex = t.Exception);

            if (ex != null)
                Application.Current.ReportUnhandledException(ex);
            else if (task == null || task.Status == TaskStatus.RanToCompletion)
                onComplete(task);
        }
    }
}
