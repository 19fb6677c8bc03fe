/*
 * Declares three callbacks a cacheable page implements for caching and recycling.
 */
namespace TaskNavigation.Behaviours
{
    public interface ICacheablePage
    {
        void OnCaching();

        void OnCached();

        void OnRecycled();
    }
}
