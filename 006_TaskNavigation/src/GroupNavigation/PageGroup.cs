using System;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// A page group registered with a PageGroupNavigator: its key, the type of model its pages
    /// show, and how its navigator is made from the parameter of the transition that leads to it.
    /// </summary>
    public class PageGroup
    {
        internal PageGroup(string key, Type viewModelType, Func<object, IPageNavigatorBase> createNavigator)
        {
            Key = key;
            ViewModelType = viewModelType;
            CreateNavigator = createNavigator;
        }

        public string Key { get; }

        public Type ViewModelType { get; }

        internal Func<object, IPageNavigatorBase> CreateNavigator { get; }
    }
}
