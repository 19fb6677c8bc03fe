/*
 * Gathers the competing exits of one state as functions that take a token and yield a
 * TransitionKey; having Add and being IEnumerable lets them be listed in a collection initializer.
 * The Item helpers turn a wait plus a selector into such a function. Transit starts them all and
 * completes with the key of whichever finishes first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TaskStateMachine
{
    /// <summary>
    /// The ways out of a state: each item awaits something and then names a TransitionKey. Transit
    /// races them, and the first to finish decides.
    /// </summary>
    public class Transition : IEnumerable<Func<CancellationToken, Task<TransitionKey>>>
    {
        private readonly List<Func<CancellationToken, Task<TransitionKey>>> _items = new List<Func<CancellationToken, Task<TransitionKey>>>();

        public void Add(Func<CancellationToken, Task<TransitionKey>> item) => _items.Add(item);

        public static Func<CancellationToken, Task<TransitionKey>> Item(Func<CancellationToken, Task<TransitionKey>> transit) => transit;

        /// <summary>
        /// The awaited value picks the key, e.g. a button's result mapped to a state id.
        /// </summary>
        public static Func<CancellationToken, Task<TransitionKey>> Item<T>(Func<CancellationToken, Task<T>> wait, Func<T, TransitionKey> select)
            => async ct => select(await wait(ct));

        public static Func<CancellationToken, Task<TransitionKey>> Item(Func<CancellationToken, Task> wait, Func<TransitionKey> select)
            => async ct =>
            {
                await wait(ct);
                return select();
            };

        public Task<TransitionKey> Transit(CancellationToken ct)
        {
            // A single item needs no race: it runs directly on the caller's token, and no linked
            // source is made.
            if (_items.Count == 1) return _items[0](ct);

            // First cancels this linked source once any item completes, which stops the rest
            // without cancelling ct, while cancelling ct still reaches every item.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            return cts.First(_items.ToArray());
        }

        public IEnumerator<Func<CancellationToken, Task<TransitionKey>>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
