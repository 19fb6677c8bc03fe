/*
 * Supplies a cancellation token scoped to page navigation.
 */
using System.Threading;

namespace TaskNavigation.Navigation
{
    public interface IPageNavigationTokenGetter
    {
        CancellationToken GetPageNavigationToken();
    }
}
