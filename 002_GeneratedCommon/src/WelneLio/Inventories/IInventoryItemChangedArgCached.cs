/*
 * Extends change arguments with lookups, by identity, of the new and old items.
 */
using GeneratedCommon;

namespace WelneLio.Inventories
{
    public interface IInventoryItemChangedArgCached<T> : IInventoryItemChangedArg<T>
        where T : IIdentifiable
    {
        T GetNewItem(Identity id);
        T GetOldItem(Identity id);
    }
}
