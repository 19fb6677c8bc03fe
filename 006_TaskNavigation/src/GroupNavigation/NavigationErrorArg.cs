using System;
using TaskNavigation.Behaviours;

namespace TaskNavigation.GroupNavigation
{
    /// <summary>
    /// A failure in navigation, with the group it happened in and the page, if any.
    /// </summary>
    public class NavigationErrorArg
    {
        public NavigationErrorArg(Exception exception, string groupKey, PageViewBase page)
        {
            Exception = exception;
            GroupKey = groupKey;
            Page = page;
        }

        public Exception Exception { get; }
        public string GroupKey { get; }
        public PageViewBase Page { get; }
    }
}
