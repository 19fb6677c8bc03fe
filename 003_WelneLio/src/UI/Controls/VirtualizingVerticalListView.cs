/*
 * Virtualizes a vertical list: only items near the visible window get views, and the content
 * height is estimated from measured heights plus a default for unmeasured ones. Scroll events call
 * UpdateItems, which turns the normalized scroll position into a top and bottom edge, asks
 * ListItemManager for the index range under them, and hands any new item infos to the layout
 * group. The layout group reports measured sizes through LayoutUpdated. UpdateScrollView folds
 * those sizes into HeightCache and the size estimate, and UpdateLayoutElementMinHeight then
 * resizes the content. StartInternal wires both event paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Common;
using WelneLio.UI.Cache;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public class VirtualizingVerticalListView : VirtualizingHorizontalOrVerticalListView
    {
        public VirtualizingVerticalLayoutGroup Layout => GetComponent<VirtualizingVerticalLayoutGroup>();

        private ListItemManager _listItems = new ListItemManager();

        /// <summary>
        /// Maps item index to its measured height, or to null while the item is unmeasured; a
        /// missing key is handled the same way.
        /// </summary>
        internal Dictionary<int, float?> HeightCache = new Dictionary<int, float?>();

        /// <summary>
        /// Estimated total height of all items and the gaps between them, without padding; each
        /// unmeasured item counts as DefaultContentSize.
        /// </summary>
        private float _scrollRectContentSize;

        protected override void StartInternal()
        {
            ScrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);

            Layout.LayoutUpdated.Subscribe(OnLayoutUpdated);
        }

        private void OnScrollRectValueChanged(Vector2 v)
        {
            UpdateItems();
        }

        private void OnLayoutUpdated(IndexedItem<float>[] sizeCache)
        {
            UpdateScrollView(sizeCache);
        }

        protected override bool CanUpdate
        {
            get
            {
                if (!base.CanUpdate) return false;
                // Normalized values outside 0..1 occur while the ScrollRect overshoots its bounds,
                // and the window math would then fall off the content, so updates wait.
                if (ScrollRectNormalized.y < 0 || ScrollRectNormalized.y > 1) return false;
                return true;
            }
        }

        protected override void OnItemAdded(object item)
        {
            // Keys follow the add order, so the n-th added item gets key n with no height yet.
            HeightCache[HeightCache.Count] = null;
        }

        protected override void ClearItemViews()
        {
            _listItems.Clear();
            HeightCache.Clear();
            Layout.Clear();
            _isScrollRectContentSizeInitialized = false;
            _forceUpdateItems = false;
            // Stops any remaining scroll momentum so it does not carry over to the next items.
            ScrollRect.StopMovement();
        }

        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();
            RefreshItems();
        }

        private void RefreshItems()
        {
            HeightCache.Clear();

            // Starts from the default height for every item, e.g. default 100, spacing 10 and 5
            // items give 110*5-10 = 540; measurements adjust it later.
            _scrollRectContentSize =
                (DefaultContentSize + Layout.spacing) * ItemsSource.Count - Layout.spacing;

            _listItems.Initialize(this);

            UpdateItems();
        }

        private void UpdateItems()
        {
            if (!CanUpdate) return;

            if (ItemsSource != null && ItemsSource.Count > 0)
                UpdateItemsInternal();
        }

        private void UpdateItemsInternal()
        {
            var contentSizeDeltaY = ItemsContainerTransform.sizeDelta.y;
            // Coordinates put the content top at 0 and run negative downward. With content 1000,
            // height 200 and normalized y 0.5: posY is 500, pos1 is -400 + margin and pos2 is -600
            // - margin. That is the window scrolled 400 down, widened by the margin on both sides.
            var posY = contentSizeDeltaY * (1 - ScrollRectNormalized.y);
            var height = RectTransform.rect.height;
            var pos1 = -posY + height * (1 - ScrollRectNormalized.y) + _margin;
            var pos2 = -posY - height * ScrollRectNormalized.y - _margin;

            var range = _listItems.GetVisibleIndexRange(pos1, pos2, Layout.spacing, ItemsSource);
            // Views and layout are touched only when an edge index moved or on the first pass.
            if (range.IsChange)
            {
                var infos = _listItems.Update(range, ItemsSource);
                Layout.UpdateItems(infos, _listItems.VisibleItems);
            }
        }

        public IObservable<Null> ScrollRectContentSizeChanged => _scrollRectContentSizeChanged;

        private void UpdateScrollView(IndexedItem<float>[] sizeCache)
        {
            var isChange = false;

            foreach (var item in sizeCache)
            {
                float? prev;
                HeightCache.TryGetValue(item.Index, out prev);

                var size = item.Item;
                if (prev != size)
                {
                    // Only the change is applied: an item first measured at 150 against a default
                    // of 100 adds 50, and a later remeasure from 150 to 120 subtracts 30.
                    var delta = size - (prev ?? DefaultContentSize);

                    HeightCache[item.Index] = item.Item;
                    _scrollRectContentSize += delta;

                    isChange = true;
                }
            }

            if (isChange)
                UpdateLayoutElementMinHeight();
        }

        private void UpdateLayoutElementMinHeight()
        {
            var oldNormalizeHeight = ScrollRect.verticalNormalizedPosition;

            // Padding is added here because _scrollRectContentSize holds only items and spacing.
            var newHeight = _scrollRectContentSize + Layout.padding.vertical;
            var rect = (RectTransform) transform;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, newHeight);
            LayoutElement.minHeight = newHeight;

            // The first pass of a list creates only item 0. If the content then fits the viewport,
            // the ScrollRect cannot scroll, so LateUpdate is asked to run UpdateItems again.
            if (!_isScrollRectContentSizeInitialized)
            {
                if (newHeight <= ViewportSize.y)
                    _forceUpdateItems = true;
            }
            else
            {
                // Later resizes reapply the normalized position read before the size change, but
                // only while the list is not moving and the content is taller than the viewport.
                if (ScrollRect.velocity == Vector2.zero)
                {
                    if (IsScrollable(ScrollRect.verticalScrollbar))
                        ScrollRect.verticalNormalizedPosition = oldNormalizeHeight;
                }
            }

            // Observers get a null payload; the notification only signals that the size changed.
            if (_scrollRectContentSizeChanged.HasObservers)
                _scrollRectContentSizeChanged.OnNext(null);

            _isScrollRectContentSizeInitialized = true;
        }

        private bool IsScrollable(Scrollbar bar)
        {
            if (bar == null) return false;
            // Scrollbar size is the handle's share of the track, so a value near 1 means the
            // content fits; 0.999 leaves room for float rounding.
            return bar.size < 0.999f;
        }

        private Subject<Null> _scrollRectContentSizeChanged = new Subject<Null>();

        private bool _isScrollRectContentSizeInitialized = false;

        private void LateUpdate()
        {
            if (_forceUpdateItems)
            {
                // The flag is cleared before the call, so each request leads to exactly one
                // UpdateItems in LateUpdate.
                _forceUpdateItems = false;
                UpdateItems();
            }
        }

        private bool _forceUpdateItems;

        /// <summary>
        /// Tracks the views currently enabled and the first and last index from the last update;
        /// each range search starts from those indices and walks one item at a time.
        /// </summary>
        public class ListItemManager
        {
            private int _minIndex;
            private int _maxIndex;

            private VirtualizingVerticalListView _owner;

            private List<VirtualizingListItem> _visibleItems = new List<VirtualizingListItem>();

            internal IEnumerable<VirtualizingListItem> VisibleItems  => _visibleItems;

            public void Initialize(VirtualizingVerticalListView owner)
            {
                // Clear runs before the owner is set, so the first Initialize touches no
                // ViewHolder and later calls clear the same owner's views.
                Clear();
                _owner = owner;
            }

            public void Clear()
            {
                _minIndex = 0;
                _maxIndex = 0;
                _owner?.ViewHolder.Clear();
                _visibleItems.Clear();
            }

            public VirtualizingItemInfo[] Update(VisibleIndexRange range, IList items)
            {
                // ToArray drains the lazy iterator, so views are enabled and disabled before the
                // stored indices change.
                var list = UpdateInternal(range, items).ToArray();
                // The initializing pass leaves both indices at 0, which matches the single item 0
                // it creates.
                if (!range.IsInitializing)
                {
                    _minIndex = range.Min;
                    _maxIndex = range.Max;
                }

                return list;
            }

            IEnumerable<VirtualizingItemInfo> UpdateInternal(VisibleIndexRange range, IList items)
            {
                if (range.IsInitializing)
                {
                    foreach (var info in UpdateListItems(0, 0, items, null))
                        yield return info;
                    yield break;
                }


                // IsVisible is true for indices outside the union of the previous and new ranges,
                // so this selects the views to disable. Items inside that union but outside the
                // new range stay shown.
                var removeItems = _visibleItems.Where(n =>
                {
                    return range.IsVisible(n.Index);
                }).ToArray();

                foreach (var removeItem in removeItems)
                {
                    _owner.ViewHolder.Disable(removeItem.Item);
                    _visibleItems.Remove(removeItem);
                }
                
                if (range.Min < range.PrevMin)
                {
                    var min = range.Min;
                    var max = range.PrevMin - 1;
                    // Reversed so the front items come out from PrevMin-1 down to Min, nearest to
                    // the shown items first.
                    foreach (var info in UpdateListItems(min, max, items, true).Reverse())
                        yield return info;
                }
                else if (range.Max > range.PrevMax)
                {
                    var min = range.PrevMax + 1;
                    var max = range.Max;
                    foreach (var info in UpdateListItems(min, max, items, false))
                        yield return info;
                }

            }

            IEnumerable<VirtualizingItemInfo> UpdateListItems(int begin, int end, IList items, bool? isFrontIndex)
            {
                for (var i = begin; i <= end; i++)
                {
                    // Indices come clamped to 0..Count-1 by GetCurrentIndex, or are 0 on the first
                    // pass, which UpdateItems runs only when Count > 0.
                    var viewModel = items[i];
                    // A view model that already has a view is skipped, so no item is shown twice.
                    if (_owner.ViewHolder.GetViewByViewModel(viewModel) != null)
                        continue;

                    var view = _owner.ViewHolder.Enable(viewModel);
                    var listItem = new VirtualizingListItem(i, viewModel, view);
                    _visibleItems.Add(listItem);

                    yield return new VirtualizingItemInfo(listItem, isFrontIndex);
                }
            }

            public VisibleIndexRange GetVisibleIndexRange(float minPosition, float maxPosition, float layoutSpacing, IList items)
            {
                // With nothing shown there is no item to measure positions from, so the caller
                // starts over with item 0.
                if (!_visibleItems.Any())
                    return VisibleIndexRange.InitialzingRange;

                float? averageHeight = null;
                float GetAverageHeight()
                {
                    if (averageHeight != null)
                        return averageHeight.Value;

                    // Average over nullable floats yields null for an empty sequence, hence the
                    // fallback to 0.
                    averageHeight = _owner.HeightCache.Values
                            .Where(x => x.HasValue)
                            .Average() ?? 0;

                    // Never below the default: with DefaultContentSize 100, measured 80 and 140
                    // average 110 and stay 110, while 60 and 80 average 70 and become 100.
                    averageHeight = Math.Max(averageHeight.Value, _owner.DefaultContentSize);

                    return averageHeight.Value;
                }

                var itemsCount = items.Count;
                // The top edge gives the first index and the bottom edge the last, each searched
                // from its previous value and clamped to the list.
                var minIndex = GetCurrentIndex(_minIndex, minPosition, layoutSpacing, GetAverageHeight, 0, itemsCount - 1);
                var maxIndex = GetCurrentIndex(_maxIndex, maxPosition, layoutSpacing, GetAverageHeight, 0, itemsCount - 1);
                return new VisibleIndexRange(minIndex, _minIndex, maxIndex, _maxIndex);
            }

            int GetCurrentIndex(int prevIndex, float searchPosition, float layoutSpacing, Func<float> getAverageHeight, int min, int max)
            {
                var index = prevIndex;
                var lastFindItem = default(VirtualizingListItem);
                var isFound = true;
                int? findLoopCount = null;

                // Each step moves the index by at most one; the loop ends when a step leaves it
                // unchanged.
                for (; (index = GetCurrentIndexInternal(index, ref lastFindItem, ref isFound, searchPosition, layoutSpacing, getAverageHeight)) != prevIndex;
                    prevIndex = index)
                {
                    if (index < min) return min;
                    if (max < index) return max;

                    // A step opposite to the one before means the walk bounces between two items,
                    // so it stops at the index reached before the reversal. For example, 5 to 6
                    // and then back to 5 returns 6.
                    if (findLoopCount != null && findLoopCount != index - prevIndex) 
                        return prevIndex;

                    findLoopCount = index - prevIndex;
                }

                return index;

            }

            int GetCurrentIndexInternal(int index, ref VirtualizingListItem lastFindItem, ref bool isFound, 
                                        float searchPosition, float layoutSpacing, Func<float> getAverageHeight)
            {
                // While every visited index has a shown item, its real edges are used. After the
                // first miss, isFound stays false and the rest of the walk extrapolates from the
                // last found item.
                if (isFound)
                {
                    var foundItem = GetListItem(index);
                    if (!foundItem.IsNull)
                    {
                        isFound = true;
                        lastFindItem = foundItem;

                        return GetIndexFromPosition(foundItem, searchPosition, layoutSpacing);
                    }
                    else
                        isFound = false;
                }

                // Without any found item, the index comes back unchanged, which ends the walk.
                if (!lastFindItem.IsNull)
                {
                    var defaultTemplate = lastFindItem.RectTransform;
                    // Top edge from the pivot: localPosition.y plus pivot.y times the height.
                    var topPos = defaultTemplate.localPosition.y + (defaultTemplate.pivot.y * defaultTemplate.sizeDelta.y);
                    var bottomPos = topPos - defaultTemplate.sizeDelta.y;

                    var nextOffsetIndex = index - lastFindItem.Index;
                    var isPreItemsOffset = nextOffsetIndex < 0;
                    var height = getAverageHeight();
                    // Extrapolation assumes the average height and uniform spacing. Take last
                    // found item 10 spanning -1000..-1100, average 100 and spacing 10: index 8
                    // gets -780..-880, and index 12 gets -1220..-1320.
                    var topPosition = isPreItemsOffset
                        ? topPos - ((layoutSpacing + height) *  nextOffsetIndex)
                        : bottomPos - layoutSpacing - ((layoutSpacing + height) * (nextOffsetIndex - 1));
                    var bottomPosition = isPreItemsOffset
                        ? topPos + layoutSpacing - ((layoutSpacing + height) * (nextOffsetIndex + 1))
                        : bottomPos - ((layoutSpacing + height) * nextOffsetIndex);

                    return GetIndexFromPosition(searchPosition, layoutSpacing, index, topPosition, bottomPosition);
                }
                else
                    return index;
            }

            VirtualizingListItem GetListItem(int index)
            {
                return _visibleItems.FirstOrDefault(x => index == x.Index);
            }

            int GetIndexFromPosition(VirtualizingListItem listItem, float pos, float layoutSpacing)
            {
                var index = listItem.Index;
                float top = listItem.TopPosition;
                float bottom = listItem.BottomPosition;
                return GetIndexFromPosition(pos, layoutSpacing, index, top, bottom);
            }

            static int GetIndexFromPosition(float pos, float layoutSpacing, int index, float top, float bottom)
            {
                var nextIndex = index;
                // Y grows upward, so a position above the top belongs to an earlier index and one
                // below the bottom to a later one, with spacing as slack. With top -780, bottom
                // -880 and spacing 10, -700 gives index-1, -895 gives index+1 and -885 keeps the
                // index.
                if (top + layoutSpacing < pos)
                {
                    nextIndex--;
                }
                else if (bottom - layoutSpacing > pos)
                {
                    nextIndex++;
                }

                return nextIndex;
            }
        }

        /// <summary>
        /// Result of a range search: the new and previous first and last indices plus their union
        /// bounds; all four indices set to -1 mark the first pass.
        /// </summary>
        public struct VisibleIndexRange
        {
            private const int InvalidIndex = -1;

            /// <summary>
            /// Also true on the first pass, when every index is -1.
            /// </summary>
            public bool IsChange => !(Min == PrevMin && Max == PrevMax) || IsInitializing;

            public int Min { get;}

            public int PrevMin { get;}

            public int VisibleMin { get; }

            public int Max { get;}

            public int PrevMax { get; }

            public int VisibleMax { get; }

            public bool IsInitializing => Min == InvalidIndex && Max == InvalidIndex;

            bool IsReset => Min > PrevMax || Max < PrevMin;

            bool IsFront => Min < PrevMin;


            public VisibleIndexRange(int min, int prevMin, int max, int prevMax)
            {
                Min = min;
                PrevMin = prevMin;
                // The union bounds are taken before the reset adjustment below.
                VisibleMin = Math.Min(Min, PrevMin);

                Max = max;
                PrevMax = prevMax;
                VisibleMax = Math.Max(Max, PrevMax);

                // When the new range does not touch the previous one, its near end is pulled back
                // to the previous edge so the added indices join the shown ones. For example,
                // previous 10..15 and new 20..24 become 15..24, and items 16..24 are added.
                if (IsReset)
                {
                    if (IsFront)
                        Max = PrevMin;
                    else
                        Min = PrevMax;
                }
            }

            /// <summary>
            /// True for indices outside VisibleMin..VisibleMax; UpdateInternal disables those
            /// items.
            /// </summary>
            public bool IsVisible(int index) => index < VisibleMin || index > VisibleMax;

            public static VisibleIndexRange InitialzingRange => new VisibleIndexRange(InvalidIndex, InvalidIndex, InvalidIndex, InvalidIndex);
        }
    }
}
