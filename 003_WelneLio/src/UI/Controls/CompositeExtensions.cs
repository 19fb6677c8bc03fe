using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// The data bag: a value set on a composite is found by the composites below it in the
    /// hierarchy. A read looks in the composite's own bag, then in its parents'; a write goes to
    /// the nearest composite, itself or above, that has a bag.
    /// </summary>
    public static class CompositeExtensions
    {
        public static T GetDataBagValue<T>(this IComposite composite, string key)
        {
            foreach (var bag in Bags(composite))
            {
                if (bag.TryGetValue(key, out var value) && value is T t) return t;
            }
            return default(T);
        }

        /// <summary>
        /// Disposing the result takes the value out of the bag again.
        /// </summary>
        public static IDisposable SetDataBagValue(this IComposite composite, string key, object value)
        {
            var bag = Bags(composite).FirstOrDefault();
            if (bag == null) return Disposable.Empty;
            bag[key] = value;
            return Disposable.Create(() =>
            {
                if (bag.TryGetValue(key, out var current) && Equals(current, value)) bag.Remove(key);
            });
        }

        /// <summary>
        /// Keyed by the type's full name.
        /// </summary>
        public static T GetDataBagValue<T>(this IComposite composite) => composite.GetDataBagValue<T>(typeof(T).FullName);

        public static IDisposable SetDataBagValue<T>(this IComposite composite, T value) => composite.SetDataBagValue(typeof(T).FullName, value);

        static IEnumerable<Dictionary<string, object>> Bags(IComposite composite)
        {
            if (composite.DataBag != null) yield return composite.DataBag;
            foreach (var parent in composite.Parents ?? Enumerable.Empty<IComposite>())
            {
                foreach (var bag in Bags(parent)) yield return bag;
            }
        }

        /// <summary>
        /// The composites on the nearest object above this one that has any.
        /// </summary>
        public static IEnumerable<IComposite> GetVisualParent(this Transform transform)
        {
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                var composites = parent.GetComponents<IComposite>();
                if (composites.Length > 0) return composites;
            }
            return Enumerable.Empty<IComposite>();
        }
    }
}
