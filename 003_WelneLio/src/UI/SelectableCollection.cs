using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;

namespace WelneLio.UI
{
    /// <summary>
    /// A list with at most one selected item; SelectionChanged reports each new selected index.
    /// Selecting an item that is not in the list selects nothing.
    /// </summary>
    public class SelectableCollection<T> : Collection<T>, ISelectableCollection
    {
        private readonly Subject<int?> _selectionChanged = new Subject<int?>();
        private int? _selectedIndex;

        /// <summary>
        /// With selectsFirst, the first item (if any) starts selected.
        /// </summary>
        public SelectableCollection(IEnumerable<T> items, bool selectsFirst)
            : base(new List<T>(items))
        {
            if (selectsFirst && Count > 0) _selectedIndex = 0;
        }

        public int? SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                _selectionChanged.OnNext(value);
            }
        }

        public T SelectedItem => _selectedIndex.HasValue ? this[_selectedIndex.Value] : default(T);

        object ISelectableCollection.SelectedItem
        {
            get { return SelectedItem; }
            set
            {
                var index = value is T item ? IndexOf(item) : -1;
                SelectedIndex = index < 0 ? (int?)null : index;
            }
        }

        public IObservable<int?> SelectionChanged => _selectionChanged;
    }
}
