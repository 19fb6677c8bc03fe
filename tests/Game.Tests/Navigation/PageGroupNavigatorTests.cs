/*
 * Drives PageGroupNavigator with stub groups to check how it starts, moves between groups and
 * reports errors. Each group is registered by key, with a type to find it by and a factory that
 * gets the parameter of the transition leading in. Each stub's run returns whatever its function
 * gives. A test therefore decides whether a group ends with a transition, ends with null, never
 * ends, or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigation;
using TaskStateMachine;
using Xunit;

namespace Game.Tests.Navigation
{
    public class PageGroupNavigatorTests
    {
        /// <summary>
        /// A group that ends with the given transition, or fails.
        /// </summary>
        class Group : IPageNavigatorBase
        {
            readonly Func<Task<GroupTransition>> _run;
            public Group(Func<Task<GroupTransition>> run) => _run = run;
            public object Parameter { get; set; }
            public object CurrentPage => null;
            public IEnumerable<int> StateStack { get; private set; }
            /// <summary>
            /// RunAsync keeps the state stack it was given and returns the task of the function
            /// passed in; the events are plain handler lists.
            /// </summary>
            public Task<GroupTransition> RunAsync(IEnumerable<int> stateStack, CancellationToken ct)
            {
                StateStack = stateStack;
                return _run();
            }
            public IAsyncEvent<NavigationEventArgs> NavigatedFrom { get; } = new AsyncHandlerList<NavigationEventArgs>();
            public IAsyncEvent<NavigationEventArgs> DataContextChanged { get; } = new AsyncHandlerList<NavigationEventArgs>();
            public IAsyncEvent<NavigationEventArgs> Loaded { get; } = new AsyncHandlerList<NavigationEventArgs>();
            public IAsyncEvent<NavigationEventArgs> Disposing { get; } = new AsyncHandlerList<NavigationEventArgs>();
            public IAsyncEvent<NavigationEventArgs> NavigatingTo { get; } = new AsyncHandlerList<NavigationEventArgs>();
            public IAsyncEvent<NavigationEventArgs> Destroying { get; } = new AsyncHandlerList<NavigationEventArgs>();
            /// <summary>
            /// ErrorSubject lets a test raise errors on the group's Error stream.
            /// </summary>
            public Subject<NavigationErrorArg> ErrorSubject { get; } = new Subject<NavigationErrorArg>();
            public IObservable<NavigationErrorArg> Error => ErrorSubject;
        }

        [Fact]
        public async Task StartsTheFirstGroupAndMovesOnByTransitionKey()
        {
            var navigator = new PageGroupNavigator();
            var created = new List<string>();
            // CurrentGroupKey is read as each group's navigator is created, which records the
            // order the groups start in.
            navigator.PageNavigatorCreated.Subscribe(_ => created.Add(navigator.CurrentGroupKey));
            var home = new TaskCompletionSource<object>();
            // Title ends at once with a transition to Home carrying "home model", and that value
            // becomes the p handed to Home's factory.
            navigator.Add("Title", typeof(string), p => new Group(() => Task.FromResult(new GroupTransition("Home", "home model"))));
            navigator.Add("Home", typeof(int), p =>
            {
                home.SetResult(p);
                return new Group(() => Task.FromResult<GroupTransition>(null));
            });

            navigator.Start(CancellationToken.None);

            Assert.Equal("home model", await home.Task);
            Assert.Equal(new[] { "Title", "Home" }, created);
            // FindItem by the registered type returns the same item each time, and that item is
            // keyed Home.
            Assert.Same(navigator.FindItem(typeof(int)), navigator.FindItem(typeof(int)));
            Assert.Equal("Home", navigator.FindItem(typeof(int)).Key);
        }

        [Fact]
        public async Task AFailingGroupAndAnUnknownGroupGoToTheErrorPath()
        {
            var navigator = new PageGroupNavigator();
            var errors = new List<NavigationErrorArg>();
            navigator.Error.Subscribe(errors.Add);
            // No group is named Nowhere, so this transition is reported as
            // NavigationUnrecoverableException under Title.
            navigator.Add("Title", typeof(string), p => new Group(() => Task.FromResult(new GroupTransition("Nowhere", null))));
            // The function throws when called, so RunAsync itself throws rather than returning a
            // faulted task, and the error is still reported under Broken.
            navigator.Add("Broken", typeof(int), p => new Group(() => throw new InvalidOperationException("broken")));

            navigator.Start(CancellationToken.None);
            // Starts the Broken group directly by its item, with 3 as its parameter.
            navigator.Start(navigator.FindItem(typeof(int)), 3);
            // The short wait gives both runs time to report before the errors are read.
            await Task.Delay(10);

            Assert.Contains(errors, e => e.Exception is NavigationUnrecoverableException && e.GroupKey == "Title");
            Assert.Contains(errors, e => e.Exception is InvalidOperationException && e.GroupKey == "Broken");
        }

        [Fact]
        public void ErrorsOfTheRunningGroupAreHandedOn()
        {
            var navigator = new PageGroupNavigator();
            var errors = new List<NavigationErrorArg>();
            navigator.Error.Subscribe(errors.Add);
            // This task never completes, so Title stays the running group while its error is
            // raised.
            var group = new Group(() => new TaskCompletionSource<GroupTransition>().Task);
            navigator.Add("Title", typeof(string), p => group);

            navigator.Start(CancellationToken.None);
            group.ErrorSubject.OnNext(new NavigationErrorArg(new Exception("page"), "Title", null));

            // Exactly one error arrives: the one the group raised, passed on once.
            Assert.Single(errors);
        }
    }
}
