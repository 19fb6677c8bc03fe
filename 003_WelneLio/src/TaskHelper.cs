using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio
{
    /// <summary>
    /// Bridges Unity's frames and coroutines with tasks. Coroutines run on the scene's
    /// TaskHelperBehaviour; besides Unity's yield instructions they may yield a Task, which is
    /// waited for, and nested IEnumerators, whose exceptions fault the returned task.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// With an owner, the task is cancelled once the owner is destroyed.
        /// </summary>
        public static Task StartCoroutine(this IEnumerator routine, GameObject owner = null)
            => StartCoroutine(routine, CancellationToken.None, owner);

        public static Task StartCoroutine(IEnumerator routine, CancellationToken ct, GameObject owner = null)
        {
            var tcs = new TaskCompletionSource<object>();
            TaskHelperBehaviour.Runner.StartCoroutine(Run(routine, tcs, ct, owner, owner != null));
            return tcs.Task;
        }

        /// <summary>
        /// The body gets a setter for the result; the task completes with the last value set.
        /// </summary>
        public static async Task<T> StartCoroutine<T>(Func<Action<T>, IEnumerator> body)
        {
            var result = default(T);
            await StartCoroutine(body(x => result = x));
            return result;
        }

        public static Task Delay(float seconds, Component owner, CancellationToken ct = default(CancellationToken))
            => StartCoroutine(Wait(new WaitForSeconds(seconds)), ct, owner != null ? owner.gameObject : null);

        public static Task DelayFrame(int frames)
            => StartCoroutine(Frames(frames));

        /// <summary>
        /// Runs the action after the task, unless the context has been destroyed by then.
        /// </summary>
        public static Task Then(this Task task, Action<Task> action, UnityEngine.Object context)
            => task.ContinueWith(t =>
            {
                if (context != null) action(t);
            }, SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);

        /// <summary>
        /// Runs the action (at once, if asked) and then once each interval of game time, until
        /// disposed.
        /// </summary>
        internal static IDisposable StartInterval(Action action, TimeSpan interval, bool immediately = true)
        {
            var cts = new CancellationTokenSource();
            StartCoroutine(Every(action, (float)interval.TotalSeconds, immediately), cts.Token);
            return Disposable.Create(cts.Cancel);
        }

        static IEnumerator Every(Action action, float seconds, bool immediately)
        {
            if (!immediately) yield return new WaitForSeconds(seconds);
            while (true)
            {
                action();
                yield return new WaitForSeconds(seconds);
            }
        }

        static IEnumerator Wait(object instruction)
        {
            yield return instruction;
        }

        static IEnumerator Frames(int frames)
        {
            for (var i = 0; i < frames; i++) yield return null;
        }

        static IEnumerator Run(IEnumerator routine, TaskCompletionSource<object> tcs, CancellationToken ct, GameObject owner, bool hasOwner)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                if (ct.IsCancellationRequested || (hasOwner && owner == null))
                {
                    tcs.TrySetCanceled();
                    yield break;
                }

                object current;
                try
                {
                    if (!stack.Peek().MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    current = stack.Peek().Current;
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                    yield break;
                }

                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
                else if (current is Task task)
                {
                    while (!task.IsCompleted) yield return null;
                    if (task.IsFaulted)
                    {
                        tcs.TrySetException(task.Exception.InnerExceptions);
                        yield break;
                    }
                    if (task.IsCanceled)
                    {
                        tcs.TrySetCanceled();
                        yield break;
                    }
                }
                else
                {
                    yield return current;
                }
            }
            tcs.TrySetResult(null);
        }
    }
}
