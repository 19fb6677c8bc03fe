/*
 * Hands a repository to objects that implement IDependent<T> for that repository type; any other
 * object, including null, is skipped without error.
 */
using System.Collections.Generic;
using GeneratedCommon.ApplicationModel;

namespace GeneratedCommon.Dependency
{
    public static class DependentExtensions
    {
        public static void SetRepository<T>(this object item, T repository)
        {
            (item as IDependent<T>)?.SetRepository(repository);
        }

        public static void SetRepository<TItem, T>(this IEnumerable<TItem> items, T repository)
        {
            foreach (var item in items)
            {
                (item as IDependent<T>)?.SetRepository(repository);
            }
        }
    }
}
