/*
 * Tests StartCoroutine, which runs an IEnumerator routine one step per engine frame and reports
 * its end through a Task. A yielded Task holds the routine until it completes, and a yielded
 * IEnumerator runs as a nested routine before the outer one resumes. Exceptions make the task
 * Faulted, while a cancelled token or a destroyed owner makes it Canceled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class TaskHelperTests
    {
        [Fact]
        public void StartCoroutineWaitsForAYieldedTaskAndRunsNestedRoutines()
        {
            EngineLoop.Reset();
            // The gate holds the routine at its yield until SetResult is called.
            var gate = new TaskCompletionSource<object>();
            var log = new List<string>();
            IEnumerator Nested()
            {
                yield return null;
                log.Add("nested");
            }
            IEnumerator Routine()
            {
                log.Add("start");
                yield return gate.Task;
                yield return Nested();
                log.Add("end");
            }

            var task = Routine().StartCoroutine();
            // Five frames with the gate still open show that the routine stays blocked on the
            // unfinished task.
            EngineLoop.RunFrames(5);
            Assert.Equal(new[] { "start" }, log);
            Assert.False(task.IsCompleted);
            gate.SetResult(null);
            EngineLoop.RunUntil(() => task.IsCompleted, 10);
            Assert.Equal(TaskStatus.RanToCompletion, task.Status);
            // "nested" comes before "end", so the outer routine resumed only after Nested had
            // finished.
            Assert.Equal(new[] { "start", "nested", "end" }, log);
        }

        /// <summary>
        /// Both failure cases happen after one frame, inside the running routine. In the stop cases
        /// the routine loops forever, so only cancellation can end it.
        /// </summary>
        [Theory]
        [InlineData("nested routine throws", TaskStatus.Faulted)]
        [InlineData("yielded task faults", TaskStatus.Faulted)]
        [InlineData("token cancelled", TaskStatus.Canceled)]
        [InlineData("owner destroyed", TaskStatus.Canceled)]
        public void StartCoroutineEndsAsTheRoutineFailsOrIsStopped(string how, TaskStatus expected)
        {
            EngineLoop.Reset();
            var owner = new GameObject("owner");
            var cts = new CancellationTokenSource();
            IEnumerator Throwing()
            {
                yield return null;
                throw new InvalidOperationException("boom");
            }
            IEnumerator Routine()
            {
                yield return null;
                if (how == "nested routine throws") yield return Throwing();
                if (how == "yielded task faults") yield return Task.FromException(new InvalidOperationException("boom"));
                while (true) yield return null;
            }

            // Cancelling and destroying happen before any frame runs, so the routine is stopped on
            // its first pending step.
            var task = TaskHelper.StartCoroutine(Routine(), cts.Token, owner);
            if (how == "token cancelled") cts.Cancel();
            if (how == "owner destroyed") Object.Destroy(owner);
            EngineLoop.RunUntil(() => task.IsCompleted, 10);
            Assert.Equal(expected, task.Status);
            // Task.Exception wraps the failure in an AggregateException, so the message is read
            // from its inner exception.
            if (expected == TaskStatus.Faulted) Assert.Equal("boom", task.Exception.InnerException.Message);
        }
    }
}
