using System;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class ItemEventPatternExtensions
    {
        /// <summary>
        /// Runs the action on the item of each event, as a T.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<ItemEventPattern> source, Action<T> onNext)
        {
            return source.Subscribe(e => onNext((T)e.Item));
        }

        /// <summary>
        /// Runs the action on the result of each clicked item view that has a result of type T.
        /// </summary>
        public static IDisposable SubscribeResult<T>(this Selector selector, Action<T> onNext)
        {
            return selector.ItemClicked.Subscribe(e =>
            {
                var view = (e.Sender as Component)?.GetComponent<IViewResult<T>>();
                if (view != null) onNext(view.Result);
            });
        }
    }
}
