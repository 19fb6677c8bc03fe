/*
 * Combines a sortable, observable inventory of identified items with access to the identities it
 * holds.
 */
using GeneratedCommon;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public interface INotifyItemChangedInventory<T> : ISortableInventory<T>, IInventory<T>, INotifyItemChanged<T> where T : IIdentifiable
    {
        IEnumerable<Identity> Keys { get; }
    }
}
