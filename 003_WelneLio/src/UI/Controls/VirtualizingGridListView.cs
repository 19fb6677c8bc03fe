/*
 * Shows a large item list as a scrollable uniform grid and keeps views only for the lines near the
 * viewport. When the items change, it sizes the content container to the whole grid, empties the
 * cell pool and lays out again. Each scroll event then turns the content offset into a range of
 * lines (rows when vertical, columns when horizontal), widened by MarginCount on both sides.
 * GridCellPool compares that range with the previous one, frees the views of lines that left it
 * and builds cells only for lines that entered it. Those new cells are passed to the layout group
 * through AddUpdateCells. Two structs at the end hold an item, its view and its vertical edges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    /// <summary>
    ///     表示グリッドリストビューです。
    /// </summary>
    public class VirtualizingGridListView : LayoutSelector
    {
        /// <summary>
        /// グリッド状ビューのデフォルトの余白数です。
        /// </summary>
        public static int DefaultMargin { get; set; } = 3;

        /// <summary>
        /// Extra lines kept alive before and after the visible part along the scroll axis. Scene
        /// data saved under the name MarginRows still loads into this field, and the initializer
        /// only supplies the starting value before serialized data applies.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("MarginRows")]
        private int MarginCount = DefaultMargin;

        /// <summary>
        /// When false, every item refresh also resets the scroll to the top-left corner.
        /// </summary>
        [SerializeField]
        private bool _keepScrollPositionOnItemsUpdated;

        /// <summary>
        /// Created in StartInternal, so it is null until Start has run; that is why the clear paths
        /// use the null-conditional call.
        /// </summary>
        private GridCellPool _cells;

        private LayoutElement _layoutElement;

        /// <summary>
        ///     グリッドレイアウトグループを取得します。
        /// </summary>
        public UniformGridLayoutGroup Layout => ItemsContainer.GetComponent<UniformGridLayoutGroup>();

        /// <summary>
        ///     レイアウト要素を取得します。
        /// </summary>
        public LayoutElement LayoutElement
        {
            // Cached after the first read. It is looked up on this object first, and otherwise
            // added to the items container's object.
            get
            {
                return _layoutElement ??
                       (_layoutElement = GetComponent<LayoutElement>() ??
                                         ItemsContainerTransform.gameObject.AddComponent<LayoutElement>());
            }
        }

        /// <summary>
        /// A fixed constraint counts only on the axis that does not scroll. Otherwise the count is
        /// what fits the viewport: with a 500 wide viewport, 100 wide cells and 10 spacing,
        /// (500+10)/(100+10)=4.6 gives 4 columns (4 cells plus 3 gaps = 430).
        /// </summary>
        private int ColumnsInPage =>
            (Orientation == Controls.Orientation.Vertical && Constraint != GridLayoutGroup.Constraint.Flexible)
                ? Layout.constraintCount
                : Mathf.FloorToInt((ViewportSize.x + Spacing.x) / (CellWidth + Spacing.x));

        private int RowsInPage =>
            (Orientation == Controls.Orientation.Horizontal && Constraint != GridLayoutGroup.Constraint.Flexible)
                ? Layout.constraintCount
                : Mathf.FloorToInt((ViewportSize.y + Spacing.y) / (CellHeight + Spacing.y));

        /// <summary>
        /// With the default margin of 3 and 5 visible rows, 11 rows are kept.
        /// </summary>
        private int MarginedRowsInPage => RowsInPage + MarginCount * 2;
        private int MarginedColumnsInPage => ColumnsInPage + MarginCount * 2;

        /// <summary>
        /// Width of the grid content without padding. The last spacing is removed because n cells
        /// have only n-1 gaps.
        /// </summary>
        private int ColumnsWidth
        {
            get
            {
                if (Orientation == Controls.Orientation.Vertical)
                {
                    var width = ColumnsInPage * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }
                if (Orientation == Controls.Orientation.Horizontal)
                {
                    // Horizontal grids grow sideways: 23 items in 5 rows need ceil(4.6)=5 columns,
                    // which is 5*110-10=540 with the sizes above.
                    var columns = Mathf.CeilToInt(ItemsSource.Count / (float)RowsInPage);
                    var width = columns * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }

                {
                    var width = Layout.constraintCount * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }
            }
        }

        private int RowsHeight
        {
            get
            {
                if (Orientation == Controls.Orientation.Vertical)
                {
                    // Vertical grids grow downwards, with the row count derived from the item
                    // count in the same way as the column count of a horizontal grid.
                    var rows = Mathf.CeilToInt(ItemsSource.Count / (float)ColumnsInPage);
                    var width = rows * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)width;
                }
                if (Orientation == Controls.Orientation.Horizontal)
                {
                    var width = RowsInPage * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)width;
                }

                {
                    var width = Layout.constraintCount * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)width;
                }
            }
        }

        private float CellWidth => CellSize.x;
        private float CellHeight => CellSize.y;
        private RectOffset Padding => Layout.padding;
        private Vector2 CellSize => Layout.cellSize;
        private Vector2 Spacing => Layout.spacing;
        private GridLayoutGroup.Constraint Constraint => Layout.constraint;

        /// <summary>
        /// Number of cells in one widened page: the full cross-axis count times the scroll-axis
        /// lines including the margins.
        /// </summary>
        private int ItemsInPage => Orientation == Controls.Orientation.Vertical
            ? ColumnsInPage * MarginedRowsInPage
            : MarginedColumnsInPage * RowsInPage;

        /// <summary>
        /// 開始時に呼ばれます。
        /// </summary>
        protected override void StartInternal()
        {
            _cells = new GridCellPool(ViewHolder);
            // The scroll value is ignored; UpdateItems reads the content offset itself.
            ScrollRect.onValueChanged.AddListener(v => UpdateItems());
        }

        /// <summary>
        ///     リストビュー内の項目をクリアします。
        /// </summary>
        protected override void ClearItemViews()
        {
            _cells?.Clear();
        }

        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();

            // The content must be resized before the layout pass, because UpdateItems divides by
            // the container size.
            UpdateScrollView();
            RefreshItems();
        }

        protected override void OnItemAdded(object item)
        {
        }

        private void RefreshItems()
        {
            _cells?.Clear();

            // (0,1) is the left, top corner in ScrollRect normalized coordinates.
            if (!_keepScrollPositionOnItemsUpdated) ScrollRect.normalizedPosition = new Vector2(0, 1);

            UpdateItems();
        }

        private void UpdateScrollView()
        {
            // The padding is added so that the container covers the layout group's padding around
            // the cells.
            var width = ColumnsWidth + Padding.horizontal;
            var height = RowsHeight + Padding.vertical;

            ItemsContainerTransform.sizeDelta = new Vector2(width, height);

            // Minimum sizes make a parent layout reserve the full grid size as well.
            LayoutElement.minWidth = width;
            LayoutElement.minHeight = height;
        }

        private Vector2 ScrollPosition => ScrollRect.content.anchoredPosition;

        /// <summary>
        /// The content offset as a fraction of the container size, so values outside 0 to 1 mean
        /// the content is pulled past an edge.
        /// </summary>
        private Vector2 NormalizedScrollPosition => new Vector2(ScrollPosition.x / ItemsContainerTransform.sizeDelta.x,
            ScrollPosition.y / ItemsContainerTransform.sizeDelta.y);


        private void UpdateItems()
        {
            // Unity objects compare equal to null once destroyed, and the scroll listener can
            // still fire after that.
            if (this == null) return;
            if (!gameObject.activeInHierarchy) return;

            switch (Orientation)
            {
                case Controls.Orientation.Horizontal:
                    LayoutHorizontal();
                    break;
                case Controls.Orientation.Vertical:
                    LayoutVertical();
                    break;
            }
        }

        private void LayoutHorizontal()
        {
            // The offset is negated because scrolling right moves the content to negative x.
            var normalizedPosition = -NormalizedScrollPosition.x;

            // Overscroll past either edge leaves the cells as they are; the small tolerance lets
            // rounding noise around zero through.
            if (normalizedPosition < -1e-06f || normalizedPosition > 1)
                return;

            var scrollPosition = ItemsContainerTransform.sizeDelta.x * normalizedPosition;
            // First column to keep. With scroll offset 560, left padding 10, cells 100 and spacing
            // 10: round(550/110)=5, minus a margin of 3 gives column 2, and the result is clamped
            // at 0.
            var min = Math.Max(0, Mathf.RoundToInt((scrollPosition - Padding.left) / (CellWidth + Spacing.x)) - MarginCount);
            var max = min + MarginedColumnsInPage - 1;

            var updated = _cells.Update(min, max, RowsInPage, Controls.Orientation.Horizontal, ItemsSource);

            Layout.AddUpdateCells(updated);
        }

        private void LayoutVertical()
        {
            var normalizedPosition = NormalizedScrollPosition.y;

            if (normalizedPosition < -1e-06f || normalizedPosition > 1)
                return;

            var scrollPosition = ItemsContainerTransform.sizeDelta.y * normalizedPosition;
            // The same as the horizontal case on the y axis: an offset of 560 gives rows 2 to
            // 2+11-1=12 when 5 rows fit and the margin is 3.
            var min = Math.Max(0, Mathf.RoundToInt((scrollPosition - Padding.top) / (CellHeight + Spacing.y)) - MarginCount);
            var max = min + MarginedRowsInPage - 1;

            var updated = _cells.Update(min, max, ColumnsInPage, Controls.Orientation.Vertical, ItemsSource);

            Layout.AddUpdateCells(updated);
        }

        /// <summary>
        /// A placed view with its item and grid position. The default value, with no view, marks a
        /// free slot in the pool.
        /// </summary>
        private struct GridCell : IGridCell
        {
            public static readonly GridCell Empty = new GridCell();

            public GameObject View { get; private set; }
            public object DataContext { get; private set; }
            public int Row { get; private set; }
            public int Column { get; private set; }
            public RectTransform RectTransform => View != null ? View.GetComponent<RectTransform>() : null;
            public bool IsEmpty => View == null;

            public GridCell(GameObject view, object item, int row, int column)
            {
                View = view;
                DataContext = item;
                Row = row;
                Column = column;
            }
        }

        private class GridCellPool
        {
            private readonly ItemViewHolder _viewHolder;

            /// <summary>
            /// Slots may hold Empty cells, and those slots are filled again before the list grows.
            /// </summary>
            private List<GridCell> _cells = new List<GridCell>();

            private Orientation _orientation;
            private int _max;
            private int _min;

            internal IEnumerable<IGridCell> GetAvailableCells() => _cells.Where(x => !x.IsEmpty).Cast<IGridCell>();


            public GridCellPool(ItemViewHolder viewHolder)
            {
                _viewHolder = viewHolder;
            }

            public void Clear()
            {
                _viewHolder.Clear();
                _cells.Clear();
                // -1 makes the next Update treat every line of its range as new.
                _min = -1;
                _max = -1;
            }

            private GridCell CreateGridCell(object dataContext, int row, int column)
            {
                // An item that already has a view keeps it, and only items without one get a view
                // from Enable.
                var view = _viewHolder.GetViewByViewModel(dataContext) ??
                           _viewHolder.Enable(dataContext);

                var cell = new GridCell(view, dataContext, row, column);

                return cell;
            }

            /// <summary>
            /// ToArray runs the iterator to its end, which is what stores the new range in _min and
            /// _max.
            /// </summary>
            public IGridCell[] Update(int min, int max, int sidewardCount,
                Orientation orientation, IList items) => UpdateInternal(min,
                max, sidewardCount, orientation, items).ToArray();

            private IEnumerable<IGridCell> UpdateInternal(int min, int max, int sidewardCount,
                Orientation orientation, IList items)
            {
                // An unchanged range and orientation produce no cells and leave the pool alone.
                if (min == _min && max == _max && _orientation == orientation) yield break;

                for (var i = 0; i < _cells.Count; i++)
                {
                    var cell = _cells[i];

                    if (cell.IsEmpty) continue;

                    // Only the scroll-axis index (columns when horizontal, rows when vertical)
                    // decides whether a cell is still in range.
                    if (orientation == Controls.Orientation.Horizontal && (cell.Column < min || cell.Column > max) ||
                        orientation == Controls.Orientation.Vertical && (cell.Row < min || cell.Row > max))
                    {
                        _viewHolder.Disable(cell.DataContext);
                        _cells[i] = GridCell.Empty;
                    }
                }

                var itemMin = max < _max ? min : Math.Max(min, _max + 1);
                var itemMax = (min > _min ? max : Math.Min(max, _min - 1)) + 1;

                if (items != null)
                {
                    var itemCount = items.Count;
                    var cellIndex = 0;

                    for (var v = itemMin; v < itemMax; ++v)
                    for (var h = 0; h < sidewardCount; ++h)
                    {
                        // Items are laid out line by line: with 4 columns, row 3 column 1 is item
                        // 13.
                        var index = v * sidewardCount + h;
                        if (index < 0) continue;
                        // The last line may be partly filled, so indexes past the item count are
                        // skipped.
                        if (index >= itemCount) continue;

                        var item = items[index];
                        if (item == null) continue;

                        var (row, column) = orientation == Controls.Orientation.Vertical
                            ? (v, h)
                            : (h, v);

                        var cell = CreateGridCell(item, row, column);

                        // The search resumes after the last filled slot. Once it finds none (-1),
                        // it stops searching and later cells are appended.
                        if (!(cellIndex < 0)) cellIndex = _cells.FindIndex(cellIndex, x => x.IsEmpty);

                        if (!(cellIndex < 0))
                        {
                            _cells[cellIndex] = cell;
                            cellIndex++;
                        }
                        else
                        {
                            _cells.Add(cell);
                        }

                        yield return cell;
                    }
                }

                _orientation = orientation;
                _min = min;
                _max = max;
            }
        }
    }

    /// <summary>
    ///     仮想化リストビュー内の項目情報を表します。
    /// </summary>
    public readonly struct VirtualizingListItem
    {
        /// <summary>
        /// 項目
        /// </summary>
        public readonly object Item;
        // ReSharper disable once MemberHidesStaticFromOuterClass
        /// <summary>
        /// ビュー
        /// </summary>
        public readonly GameObject View;
        /// <summary>
        /// インデックス
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Looks up the RectTransform from View each time it is read.
        /// </summary>
        public RectTransform RectTransform => View.GetComponent<RectTransform>();


        /// <summary>
        ///     レイアウト要素を取得します。
        /// </summary>
        public ILayoutElement LayoutElement => View.GetComponent<ILayoutElement>();


        /// <summary>
        ///     ビューの推奨される縦幅を取得します。
        /// </summary>
        public float PreferredHeight => LayoutUtility.GetPreferredSize(RectTransform, 1);

        /// <summary>
        ///     値が空かどうかを示す値を取得します。
        /// </summary>
        public bool IsNull => Item == null;

        /// <summary>
        ///     項目の上端位置を取得します。
        /// </summary>
        public float TopPosition
        {
            get
            {
                var rect = RectTransform;

                // Top edge from the pivot: y -50, preferred height 100 and pivot 0.5 give 0.
                return rect.localPosition.y + PreferredHeight * (1f - rect.pivot.y);
            }
        }

        /// <summary>
        ///     項目の下端位置を取得します。
        /// </summary>
        public float BottomPosition
        {
            get
            {
                var rect = RectTransform;

                // With the same values the bottom edge is -100.
                return rect.localPosition.y - PreferredHeight * rect.pivot.y;
            }
        }

        /// <summary>
        /// <i>VirtualizingListItem</i> 構造体の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="item">項目</param>
        /// <param name="view">ビュー</param>
        /// <param name="index">インデックス</param>
        public VirtualizingListItem(int index, object item, GameObject view)
        {
            Index = index;
            Item = item;
            View = view;
        }
    }

    /// <summary>
    ///     仮想化リストビュー内の項目情報を表します。
    /// </summary>
    public readonly struct VirtualizingItemInfo
	{
		/// <summary>
		/// 項目
		/// </summary>
		public readonly VirtualizingListItem Item;
		/// <summary>
		/// <c>true</c> の場合、 <see cref="Item"/> はフロントアイテムです。
		/// <c>false</c> の場合、 <see cref="Item"/> はリアアイテムです。
		/// 
		/// <c>null</c> の場合は不要です。
		/// </summary>
		public readonly bool? IsFrontIndex;

		/// <summary>
		/// <i>VirtualizingItemInfo</i> 構造体の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="item">項目</param>
		/// <param name="isFrontIndex">
		/// <c>true</c> の場合、 <i>Item</i> フロントアイテムです。
		/// <c>false</c> の場合、 <i>Item</i> リアアイテムです。
		/// <c>null</c> の場合は不要です。
		/// </param>
		public VirtualizingItemInfo(VirtualizingListItem item, bool? isFrontIndex = null)
		{
			Item = item;
			IsFrontIndex = isFrontIndex;
		}
    }
}
