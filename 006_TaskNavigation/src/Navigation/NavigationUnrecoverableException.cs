using System;

namespace TaskNavigation.Navigation
{
    /// <summary>
    /// A navigation failed in a way the navigator cannot recover from.
    /// </summary>
    public class NavigationUnrecoverableException : Exception
    {
        public NavigationUnrecoverableException(string message)
            : base(message)
        {
        }

        public NavigationUnrecoverableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
