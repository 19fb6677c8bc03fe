/*
 * Extension methods on a PropertyChangedEventHandler that implement the usual change-notifying
 * setter. Each SetProperty compares the backing field passed by ref with the new value and returns
 * false when they match; otherwise it writes the field and raises PropertyChanged through
 * OnPropertyChanged. Overloads differ only in the value type and in how the event args are
 * supplied: either the caller passes a property name, from which fresh args are built, or it
 * passes a ready PropertyChangedEventArgs instance. SetCollectionProperty also moves an item-level
 * handler from the old sequence's elements to the new one's. Because these are extension methods,
 * they can be called on an event field that is null, and OnPropertyChanged then does nothing.
 */
using System.Collections.Generic;

namespace System.ComponentModel
{
    public static class BindingExtensions
    {
        /// <summary>
        /// Generic fallback: static object.Equals treats two nulls as equal and otherwise defers to
        /// storage's own Equals, so value types are boxed for the comparison. Returns true only
        /// when the field was changed and the event raised, so the caller can chain follow-up work
        /// on the result.
        /// </summary>
        public static bool SetProperty<T>(this PropertyChangedEventHandler p, ref T storage, T value, string propertyName, object sender)
        {
            if (Equals(storage, value)) return false;

            // The field is written before notifying, so handlers that read the property back see
            // the new value.
            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        /// <summary>
        /// Same as the name-based version but forwards the caller's event args, so a cached
        /// PropertyChangedEventArgs can be reused instead of allocating one per change.
        /// </summary>
        public static bool SetProperty<T>(this PropertyChangedEventHandler p, ref T storage, T value, PropertyChangedEventArgs e, object sender)
        {
            if (Equals(storage, value)) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        /// <summary>
        /// The typed overloads compare with == directly; for a call with a bool and a string name,
        /// C# picks this non-generic exact match over SetProperty&lt;T&gt;, so no boxing occurs.
        /// </summary>
        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool storage, bool value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref int storage, int value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref float storage, float value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref double storage, double value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        /// <summary>
        /// Nullable == is lifted: two nulls compare equal, and null against any value is unequal,
        /// so changing null to false writes the field and raises the event.
        /// </summary>
        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool? storage, bool? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref int? storage, int? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref float? storage, float? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref double? storage, double? value, string propertyName, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool storage, bool value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref int storage, int value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref long storage, long value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref float storage, float value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref double storage, double value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref bool? storage, bool? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref int? storage, int? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref float? storage, float? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        public static bool SetProperty(this PropertyChangedEventHandler p, ref double? storage, double? value, PropertyChangedEventArgs e, object sender)
        {
            if (storage == value) return false;

            storage = value;
            p.OnPropertyChanged(e, sender);
            return true;
        }

        /// <summary>
        /// Swaps a sequence of notifying items and keeps itemPropertyChanged attached to the
        /// current items: it is removed from each old element before the field is replaced, and
        /// added to each new element after PropertyChanged is raised.
        /// </summary>
        public static bool SetCollectionProperty<T>(this PropertyChangedEventHandler p, ref IEnumerable<T> storage, IEnumerable<T> value, string propertyName, object sender,
            PropertyChangedEventHandler itemPropertyChanged)
            where T : INotifyPropertyChanged
        {

            // Reference comparison on IEnumerable<T>: passing the same sequence instance returns
            // false and leaves subscriptions untouched, while a different instance holding the
            // same items still goes through the full unsubscribe and resubscribe.
            if (storage == value) return false;

            // Unsubscribing first means an element present in both old and new sequences ends up
            // with one subscription, not two.
            if (storage != null)
                foreach (var item in storage) item.PropertyChanged -= itemPropertyChanged;

            storage = value;
            p.OnPropertyChanged(propertyName, sender);

            // A null value is allowed: the event still fires and no item is subscribed.
            if (storage != null)
                foreach (var item in storage) item.PropertyChanged += itemPropertyChanged;

            return true;
        }

        /// <summary>
        /// p is a copy of the delegate passed in, so the null check and the invocation see the same
        /// invocation list even if the event field is changed meanwhile.
        /// </summary>
        public static void OnPropertyChanged(this PropertyChangedEventHandler p, string propertyName, object sender)
        {
            if (p != null)
            {
                p(sender, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Invokes every subscriber with the same args object supplied by the caller; a null p
        /// means there are no subscribers and nothing is raised.
        /// </summary>
        public static void OnPropertyChanged(this PropertyChangedEventHandler p, PropertyChangedEventArgs e, object sender)
        {
            if (p != null)
            {
                p(sender, e);
            }
        }
    }
}
