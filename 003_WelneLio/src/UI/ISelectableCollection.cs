/*
 * Exposes a nullable selected index, the selected item and a stream of index changes.
 */
using System;

namespace WelneLio.UI
{
    public interface ISelectableCollection
    {
        int? SelectedIndex { get; set; }

        object SelectedItem { get; set; }

        IObservable<int?> SelectionChanged { get; }
    }
}
