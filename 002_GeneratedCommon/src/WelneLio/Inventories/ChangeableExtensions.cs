/*
 * Turns single changes (add, remove by item or by id, update, reset, clear) into
 * InventoryItemChangedArg values and passes them to IChangeable.Change with an optional deferred
 * flag, returning that call's ActionDisposable. The batch overload applies the args one by one in
 * order. It gathers only the results that are not IsNull into a CompositeDisposable. The array
 * overload casts its elements and hands them to the batch overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public static class ChangeableExtensions
    {
        public static ActionDisposable Add<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Add(item), deferred);
        }

        public static ActionDisposable Remove<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Remove(item), deferred);
        }

        public static ActionDisposable Remove<T>(this IChangeable<T> x, Identity id, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Remove<T>(id), deferred);
        }

        public static ActionDisposable Update<T>(this IChangeable<T> x, T item, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Update(item), deferred);
        }

        public static ActionDisposable Reset<T>(this IChangeable<T> x, IEnumerable<T> items, bool deferred = false)
        {
            return x.Change(InventoryItemChangedArg.Reset(items), deferred);
        }

        /// <summary>
        /// Returns null, not an empty composite, when args is empty or every change came back
        /// IsNull, so callers must check for null before disposing.
        /// </summary>
        public static IDisposable Change<T>(this IChangeable<T> x, IEnumerable<IInventoryItemChangedArg<T>> args, bool deferred)
        {
            CompositeDisposable r = null;

            foreach (var arg in args)
            {
                var rent = x.Change(arg, deferred);
                if (!rent.IsNull)
                {
                    // The composite is created only when the first pending result appears, so a
                    // batch that produces no results allocates nothing.
                    r = r ?? new CompositeDisposable();
                    r.Add(rent);
                }
            }

            return r;
        }

        public static IDisposable Change<T, TArg>(this IChangeable<T> x, TArg[] args, bool deferred) where TArg : IInventoryItemChangedArg<T>
        {
            return x.Change(args.Cast<IInventoryItemChangedArg<T>>(), deferred);
        }

        public static ActionDisposable Clear<T>(this IChangeable<T> x, bool deferred = false)
        {
            // Clear is a Reset with null items; DictionaryInventory handles a null or empty Reset
            // by emptying itself and reporting the previous contents as OldItems.
            return x.Change(InventoryItemChangedArg.Reset<T>(null), deferred);
        }
    }
}
