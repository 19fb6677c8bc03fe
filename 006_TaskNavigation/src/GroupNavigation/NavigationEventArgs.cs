using TaskNavigation.Behaviours;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// A page in navigation, the data context it is shown with, and the group navigated to, if the
    /// navigation leaves the group.
    /// </summary>
    public class NavigationEventArgs
    {
        public NavigationEventArgs(PageViewBase page, object dataContext, string newGroupKey)
        {
            Page = page;
            DataContext = dataContext;
            NewGroupKey = newGroupKey;
        }

        public PageViewBase Page { get; }
        public object DataContext { get; }
        public string NewGroupKey { get; }
    }
}
