/*
 * Declares an inventory whose items can be listed in an order chosen by an integer sort type.
 */
using GeneratedCommon;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public interface ISortableInventory<T> : IInventory<T>
        where T : IIdentifiable
    {
        IEnumerable<T> GetItems(int sortType);
    }
}
