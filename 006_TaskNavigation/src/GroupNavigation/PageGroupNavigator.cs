using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigation;
using TaskStateMachine;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// Runs page groups one after another: each group's navigator runs until it leads out to the
    /// group its transition names, which then runs with the transition's parameter. A group that
    /// closes ends the navigation; a failure is reported on Error and ends it too.
    /// </summary>
    public class PageGroupNavigator
    {
        private readonly List<PageGroup> _groups = new List<PageGroup>();
        private readonly Subject<IPageNavigatorBase> _pageNavigatorCreated = new Subject<IPageNavigatorBase>();
        private readonly Subject<NavigationErrorArg> _error = new Subject<NavigationErrorArg>();
        private IPageNavigatorBase _current;
        private CancellationToken _ct;
        private Task _running;

        /// <summary>
        /// Each navigator, before it runs.
        /// </summary>
        public IObservable<IPageNavigatorBase> PageNavigatorCreated => _pageNavigatorCreated;

        public IObservable<NavigationErrorArg> Error => _error;

        public string CurrentGroupKey { get; private set; }

        public object CurrentPage => _current?.CurrentPage;

        /// <summary>
        /// A group is running: the navigation has neither closed nor failed since it was started.
        /// </summary>
        public bool IsRunning => _running?.IsCompleted == false;

        public void Add(string key, Type viewModelType, Func<object, IPageNavigatorBase> createNavigator)
        {
            _groups.Add(new PageGroup(key, viewModelType, createNavigator));
        }

        public PageGroup FindItem(Type viewModelType) => _groups.FirstOrDefault(x => x.ViewModelType == viewModelType);

        /// <summary>
        /// Starts the first group registered.
        /// </summary>
        public void Start(CancellationToken ct)
        {
            _ct = ct;
            Start(_groups.First(), null);
        }

        /// <summary>
        /// Starts the group in the given state, or in its first one.
        /// </summary>
        public void Start(PageGroup group, int? stateId)
        {
            _running = RunAsync(group, null, stateId.HasValue ? new[] { stateId.Value } : null);
        }

        private async Task RunAsync(PageGroup group, object parameter, IEnumerable<int> stateStack)
        {
            while (true)
            {
                CurrentGroupKey = group.Key;
                GroupTransition transition;
                try
                {
                    _current = group.CreateNavigator(parameter);
                    using (_current.Error.Subscribe(_error.OnNext))
                    {
                        _pageNavigatorCreated.OnNext(_current);
                        transition = await _current.RunAsync(stateStack, _ct);
                    }
                }
                catch (OperationCanceledException) when (_ct.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception ex)
                {
                    _error.OnNext(new NavigationErrorArg(ex, group.Key, null));
                    return;
                }

                if (transition == null) return;

                group = _groups.FirstOrDefault(x => x.Key == transition.Key);
                if (group == null)
                {
                    _error.OnNext(new NavigationErrorArg(new NavigationUnrecoverableException($"No page group is registered as {transition.Key}."), CurrentGroupKey, null));
                    return;
                }
                parameter = transition.Parameter;
                stateStack = null;
            }
        }
    }
}
