/*
 * Lays out virtualized list rows vertically, placing only the rows currently shown. Callers pass
 * in the shown rows and the changed rows through UpdateItems, which marks the layout dirty. On the
 * next SetLayoutVertical pass, the first pass stacks every active shown row from the top padding;
 * later passes place only the changed rows beside their shown neighbours. Each pass sends every
 * placed row's height and index to LayoutUpdated subscribers. Clear drops all state, so the next
 * pass stacks from the top again.
 */
using GeneratedCommon.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public partial class VirtualizingVerticalLayoutGroup : VerticalLayoutGroup
    {
        private static bool IsEditing
        {
            // True only in the Windows or macOS editor while play mode is off.
            get { return (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) && !Application.isPlaying; }
        }

        public bool AlignmentIsUpper
        {
            get { return childAlignment == TextAnchor.UpperLeft || childAlignment == TextAnchor.UpperCenter || childAlignment == TextAnchor.UpperRight; }
        }

        public bool AlignmentIsLower
        {
            get { return childAlignment == TextAnchor.LowerLeft || childAlignment == TextAnchor.LowerCenter || childAlignment == TextAnchor.LowerRight; }
        }

        private Subject<IndexedItem<float>[]> _layoutUpdated;
        /// <summary>
        /// The subject is created on first access, so layout passes before anyone reads this
        /// property publish nothing.
        /// </summary>
        public IObservable<IndexedItem<float>[]> LayoutUpdated { get { return _layoutUpdated ?? (_layoutUpdated = new Subject<IndexedItem<float>[]>()); } }

        private bool _initialized;
        private VirtualizingItemInfo[] _updateItems;
        private VirtualizingListItem[] _visibleItems;

        internal void Clear()
        {
            _initialized = false;
            _updateItems = null;
            _visibleItems = null;
        }

        internal void UpdateItems(VirtualizingItemInfo[] updateItems, IEnumerable<VirtualizingListItem> visibleItems)
        {
            _updateItems = updateItems;
            // Rows are sorted by index so that the first-pass stacking follows row order.
            _visibleItems = visibleItems.OrderBy(x => x.Index).ToArray();
            SetDirty();
        }

        public override void SetLayoutVertical()
        {
            // Outside play mode the stock vertical layout runs first, and the virtual placement
            // below may then override its positions.
            if (IsEditing)
            {
                base.SetLayoutVertical();
            }

            if (_visibleItems != null && _visibleItems.Any())
            {
                IndexedItem<float>[] items;
                // The first pass after Clear ignores the changed rows and stacks every shown row.
                if (!_initialized)
                {
                    items = UpdateListItemsVerticalForInitialize().ToArray();
                    _initialized = true;
                }
                else
                {
                    items = UpdateListItemsVertical(_updateItems).ToArray();
                }

                // The changed rows are used once, so a later pass without a new UpdateItems call
                // places nothing and publishes an empty array.
                _updateItems = null;
                if (_layoutUpdated != null)
                {
                    _layoutUpdated.OnNext(items);
                }
            }
        }

        protected IEnumerable<IndexedItem<float>> UpdateListItemsVerticalForInitialize()
        {
            float startOffset = padding.top;

            var items = 
                _visibleItems
                .Where(x => x.View.activeInHierarchy)
                .OrderBy(x => x.Index);

            foreach (var item in items)
            {
                var rs = item.RectTransform;
                var preferredSize = item.PreferredHeight;

                // Axis 1 is vertical. For example, with a top padding of 10, heights of 50 and 30
                // and a spacing of 5, the rows start at 10 and at 65.
                SetChildAlongAxis(rs, 1, startOffset, preferredSize);
                yield return new IndexedItem<float>(preferredSize, item.Index);

                startOffset += preferredSize + spacing;
            }
        }

        /// <summary>
        /// Places each newly shown row next to the shown row it follows or precedes; a row with
        /// no shown neighbour starts at the top padding.
        /// </summary>
        protected IEnumerable<IndexedItem<float>> UpdateListItemsVertical(VirtualizingItemInfo[] updateItems)
        {
            if (updateItems == null) yield break;

            foreach (var info in updateItems)
            {
                var item = info.Item;
                if (!item.View.activeInHierarchy) continue;

                var preferredSize = item.PreferredHeight;
                float offset = padding.top;
                // A row in front ends one spacing above its next row. For example, if the next
                // row's top is at 100, the spacing is 5 and the height is 40, this row starts at
                // 55.
                if (info.IsFrontIndex == true)
                {
                    var next = _visibleItems.FirstOrDefault(x => x.Index == item.Index + 1);
                    if (!next.IsNull) offset = TopOffset(next.RectTransform) - spacing - preferredSize;
                }
                else
                {
                    var previous = _visibleItems.FirstOrDefault(x => x.Index == item.Index - 1);
                    // A row behind starts one spacing below the bottom edge of its previous row,
                    // which is measured from that row's current size.
                    if (!previous.IsNull) offset = TopOffset(previous.RectTransform) + previous.RectTransform.sizeDelta.y + spacing;
                }

                SetChildAlongAxis(item.RectTransform, 1, offset, preferredSize);
                yield return new IndexedItem<float>(preferredSize, item.Index);
            }
        }

        /// <summary>
        /// How far below the top of the group a row placed by SetChildAlongAxis starts.
        /// </summary>
        private static float TopOffset(RectTransform rect) => -rect.anchoredPosition.y - rect.sizeDelta.y * (1 - rect.pivot.y);
    }
}
