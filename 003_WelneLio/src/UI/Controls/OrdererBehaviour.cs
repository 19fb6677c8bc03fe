/*
 * Keeps child IOrderableObject components arranged by Order in the hierarchy. Reset collects and
 * sorts them once and assigns sibling indices. LateUpdate then re-sorts the cached array every
 * frame with an insertion sort and moves only the items whose position changed. Clear drops the
 * cache and stops these updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class OrdererBehaviour : MonoBehaviour
    {
        [SerializeField]
        public bool IsResetOnStart = false;

        void Start()
        {
            if(IsResetOnStart) Reset();
        }

        private IOrderableObject[] _items = null;


        private static readonly IComparer<IOrderableObject> _comparer = default(OrderableComparer);

        struct OrderableComparer : IComparer<IOrderableObject>
        {
            public int Compare(IOrderableObject x, IOrderableObject y) => x.Order.CompareTo(y.Order);
        }

        public void Reset()
        {
            // Guards calls on a destroyed component, which Unity treats as equal to null.
            if (this == null) return;
            _items = Init();
        }

        public void Clear()
        {
            _items = null;
        }

        private IOrderableObject[] Init()
        {
            var targets = GetComponentsInChildren<IOrderableObject>();
            Array.Sort(targets, _comparer);
            for (int n = 0; n < targets.Length; n++)
            {
                var comp = (Component)targets[n];
                comp.transform.SetSiblingIndex(n);
            }

            return targets;
        }

        /// <summary>
        /// Example: for Orders [1, 3, 2], i=2 and temp=2. The 3 shifts right, and the 1 stops the
        /// loop at j=1, so the array becomes [1, 2, 3] and temp gets sibling index 1. Equal orders
        /// break the loop, so tied items keep their place.
        /// </summary>
        private void UpdateInternal(IOrderableObject[] items) //挿入ソート
        {
            var l = items.Length;

            for (var i = 1; i < l; i += 1)
            {
                var temp = items[i];

                var j = i;
                for (; 0 < j; j--)
                {
                    var target = items[j - 1];
                    if (temp.Order >= target.Order)
                    {
                        break;
                    }
                    else
                    {
                        items[j] = target;
                    }
                }

                if (j < i)
                {
                    items[j] = temp;
                    ((Component) temp).transform.SetSiblingIndex(j);
                }

            }
        }

        void LateUpdate()
        {
            if(_items == null) return;
            UpdateInternal(_items);
        }
    }
}
