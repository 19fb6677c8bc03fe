/*
 * Exposes an ObservableCollection as a read-only inventory; lookup by identity scans the
 * collection and yields the default value when no item matches.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace WelneLio.Inventories
{
    public class ObservableCollectionAdapter<T> : IInventory<T> where T : IIdentifiable
    {
        ObservableCollection<T> _items;

        public ObservableCollectionAdapter(ObservableCollection<T> items) => _items = items;

        public IEnumerable<T> Items => _items;

        public T GetItem(Identity id) => _items.FirstOrDefault(x => x.Id == id);
    }
}
