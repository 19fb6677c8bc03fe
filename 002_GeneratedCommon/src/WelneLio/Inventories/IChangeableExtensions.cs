/*
 * Applies a change given as an untyped object, which may be null, an array of change args or a
 * single change arg. Every change is applied in deferred mode. The pending notifications come back
 * as an array, and changes that had no effect are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public static class IChangeableExtensions
    {
        /// <summary>
        /// Shared zero-length result, so that null input and changes without effect allocate
        /// nothing.
        /// </summary>
        static readonly ActionDisposable[] EmptyDisposables = new ActionDisposable[0];

        public static ActionDisposable[] Change<T>(this IChangeable<T> x, object difference)
        {
            if(difference == null)
                return EmptyDisposables;
            else if (difference is Array)
            {
                // The object must be castable to an IInventoryItemChangedArg<T> array or the cast
                // throws. ToArray drains the lazy iterator, so all changes apply now.
                return Change(x, (IInventoryItemChangedArg<T>[])difference).ToArray();
            }
            else
            {
                return Change(x, (IInventoryItemChangedArg<T>)difference);
            }
        }

        static ActionDisposable[] Change<T>(IChangeable<T> x, IInventoryItemChangedArg<T> difference)
        {
            var result = x.Change(difference, true);
            if (result.IsNull) return EmptyDisposables;

            return new[] { result };
        }

        /// <summary>
        /// A lazy iterator: no change is applied until it is enumerated.
        /// </summary>
        static IEnumerable<ActionDisposable> Change<T>(IChangeable<T> x, IInventoryItemChangedArg<T>[] difference)
        {
            foreach (var item in difference)
            {
                var result = x.Change(item, true);
                if (result.IsNull) continue;

                yield return result;
            }
        }
    }
}
