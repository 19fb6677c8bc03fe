using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using MinimumThreadingBridge;

namespace TaskStateMachine
{
    /// <summary>
    /// Runs states by id. The stack holds the states entered; the last is the one running. A state
    /// ends with a TransitionKey: a state id is entered (or returned to, if it is on the stack),
    /// PageBack returns to the previous state, a named key leaves the machine as a GroupTransition,
    /// and reaching the close state or emptying the stack ends it with null.
    /// </summary>
    public class StateMachine
    {
        public delegate Task<TransitionKey> TransitionFunc(CancellationToken ct);

        private readonly Dictionary<int, TransitionFunc> _states = new Dictionary<int, TransitionFunc>();
        private readonly List<int> _order = new List<int>();
        private readonly Subject<IEnumerable<int>> _stateChanged = new Subject<IEnumerable<int>>();

        public IObservable<IEnumerable<int>> StateChanged => _stateChanged;

        public void Add(int stateId, TransitionFunc transition)
        {
            _states.Add(stateId, transition);
            _order.Add(stateId);
        }

        /// <summary>
        /// With no initial stack the first state added runs first. The states run on context.
        /// </summary>
        public async Task<GroupTransition> RunAsync(CancellationToken ct, IEnumerable<int> initialStack, int closeStateId, SynchronizationContext context)
        {
            var stack = initialStack?.ToList() ?? new List<int>();
            if (stack.Count == 0) stack.Add(_order.First());

            while (true)
            {
                ct.ThrowIfCancellationRequested();
                _stateChanged.OnNext(stack.ToArray());

                var state = stack[stack.Count - 1];
                if (state == closeStateId) return null;
                if (!_states.TryGetValue(state, out var transition)) throw new KeyNotFoundException($"State {state} is not registered.");

                var key = await context.PostAsync(() => transition(ct)) ?? TransitionKey.PageBack;

                if (key == TransitionKey.None) continue;

                if (key == TransitionKey.PageBack)
                {
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count == 0) return null;
                }
                else if (key.StateId.HasValue)
                {
                    var index = stack.IndexOf(key.StateId.Value);
                    if (index >= 0) stack.RemoveRange(index + 1, stack.Count - index - 1);
                    else stack.Add(key.StateId.Value);
                }
                else
                {
                    return new GroupTransition(key.Name, key.Parameter);
                }
            }
        }
    }
}
