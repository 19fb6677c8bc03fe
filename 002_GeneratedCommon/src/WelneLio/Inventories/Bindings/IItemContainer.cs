/*
 * Declares containers that refresh from a changed item and the name of the property that changed,
 * plus delegates for creating containers and applying updates to them.
 */
using GeneratedCommon;

namespace WelneLio.Inventories.Bindings
{
    public interface IItemContainer
    {
        void InvalidateData(IIdentifiable newItem, string propertyName);
    }

    public interface IItemContainer<Item> : IItemContainer
    {
        void InvalidateData(Item newItem, string propertyName);
    }

    public delegate void UpdateAction<Item, ItemContainer>(Item newItem, string propertyName, ItemContainer container);

    public delegate ItemContainer CreateFunc<Item, ItemContainer>(Item item);
}
