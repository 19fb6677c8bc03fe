/*
 * After each batch update, reorders the views' sibling indices to follow ItemsSource order,
 * walking from the last item backwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.UI.Controls
{
    public class SortedSelector : Selector
    {
        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();

            if (ItemsSource.Count < 2) return;
            var gos = GetSortedGameObjects().ToArray();

            var last = gos.Length - 1;
            gos[last].transform.SetAsLastSibling();
            var currenti = gos[last].transform.GetSiblingIndex();
            for (var i = gos.Length - 2; i >= 0; i--)
            {
                var tf = gos[i].transform;
                var n = tf.GetSiblingIndex();
                // A view is moved just before the following one when it sits below its source
                // index or after that view; siblings B, A, C with source A, B, C move only B.
                if (n < i || currenti < n)
                {
                    currenti--;
                    tf.SetSiblingIndex(currenti);
                }
                else
                {
                    currenti = tf.GetSiblingIndex();
                }
            }
        }

        IEnumerable<GameObject> GetSortedGameObjects()
        {
            foreach (var vm in ItemsSource)
            {
                var go = ViewHolder.GetViewByViewModel(vm);
                yield return go;
            }
        }
    }
}
