using System;

namespace WelneLio
{
    public static class SubscribeExtensions
    {
        /// <summary>
        /// Runs the action on each value, whatever it is.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action onNext)
        {
            return source.Subscribe(_ => onNext());
        }
    }
}
