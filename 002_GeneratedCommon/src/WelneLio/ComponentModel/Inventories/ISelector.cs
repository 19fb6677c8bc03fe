/*
 * Declares how a source element is compared with an existing target and turned into a target,
 * optionally reusing an old instance.
 */
using System.Collections.Generic;

namespace WelneLio.ComponentModel.Inventories
{
    public interface ISelector<TSource, TTarget>
    {
        IComparer<TSource> Comparer { get; }
        int Compare(TSource newElement, TTarget existingElement);
        TTarget Select(TSource source, TTarget oldInstance = default(TTarget));
    }
}
