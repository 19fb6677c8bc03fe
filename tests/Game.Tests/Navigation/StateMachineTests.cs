/*
 * Checks TaskStateMachine's StateMachine and Transition. States added under int keys are run by
 * the transition keys they return, a state stack tracks where the machine is, and a key naming a
 * group ends the run with that group's name and parameter. Transition races its items and keeps
 * the first one to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TaskStateMachine;
using Xunit;

namespace Game.Tests.Navigation
{
    public class StateMachineTests
    {
        [Fact]
        public async Task StatesFollowTheirKeysAndLeaveByGroupKey()
        {
            var machine = new StateMachine();
            // The ints convert to TransitionKey. State 1 goes to 2, state 2 goes back with
            // PageBack, state 1 stays with None, then leaves for Home with its model, so the stack
            // reads 1, then 1,2, then 1 twice.
            var visits = new Queue<TransitionKey>(new TransitionKey[] { 2, TransitionKey.PageBack, TransitionKey.None, new TransitionKey("Home", "model") });
            var stacks = new List<string>();
            machine.StateChanged.Subscribe(x => stacks.Add(string.Join(",", x)));
            machine.Add(1, ct => Task.FromResult(visits.Dequeue()));
            machine.Add(2, ct => Task.FromResult(visits.Dequeue()));

            var transition = await machine.RunAsync(CancellationToken.None, null, 0, null);

            Assert.Equal(new[] { "1", "1,2", "1", "1" }, stacks);
            Assert.Equal("Home", transition.Key);
            Assert.Equal("model", transition.Parameter);
        }

        [Fact]
        public async Task ClosingOrGoingBackFromTheFirstStateEndsWithoutGroup()
        {
            var machine = new StateMachine();
            machine.Add(1, ct => Task.FromResult<TransitionKey>(2));
            // Key 0 ends the run from state 2 with no group, and so does a null key from state 1
            // when the run resumes with the stack 1.
            machine.Add(2, ct => Task.FromResult<TransitionKey>(0));
            Assert.Null(await machine.RunAsync(CancellationToken.None, null, 0, null));

            var back = new StateMachine();
            back.Add(1, ct => Task.FromResult<TransitionKey>(null));
            Assert.Null(await back.RunAsync(CancellationToken.None, new[] { 1 }, 0, null));
        }

        [Fact]
        public async Task AnUnknownStateIsReported()
        {
            var machine = new StateMachine();
            machine.Add(1, ct => Task.FromResult<TransitionKey>(99));

            // State 99 was never added, so the machine throws KeyNotFoundException.
            await Assert.ThrowsAsync<KeyNotFoundException>(() => machine.RunAsync(CancellationToken.None, null, 0, null));
        }

        [Fact]
        public async Task TheFirstTransitionToFinishDecidesAndTheOthersAreCancelled()
        {
            var slowCancelled = false;
            // The first item waits until it is cancelled, then sets the flag and rethrows so it
            // ends cancelled; the second finishes at once with 7, which its selector turns into a
            // Dungeon key.
            var transition = new Transition
            {
                Transition.Item(async ct =>
                {
                    try { await Task.Delay(Timeout.Infinite, ct); }
                    catch (TaskCanceledException) { slowCancelled = true; throw; }
                    return TransitionKey.None;
                }),
                Transition.Item(ct => Task.FromResult(7), x => new TransitionKey("Dungeon", x)),
            };

            var key = await transition.Transit(CancellationToken.None);

            Assert.Equal("Dungeon", key.Name);
            Assert.Equal(7, key.Parameter);
            // The slow item's cancellation can land after Transit returns, so the flag is checked
            // after a short wait.
            await Task.Delay(50);
            Assert.True(slowCancelled);
        }
    }
}
