/*
 * Declares a count-tracked store of item containers, added, removed and looked up by integer id.
 */
namespace WelneLio.Inventories.Bindings
{
    public interface IItemsHolder<ItemContainer>
    {
        void Add(int id, ItemContainer itemContainer);

        void Remove(int id);

        ItemContainer this[int id] { get; }

        int Count { get; }
    }
}
