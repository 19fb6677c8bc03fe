/*
 * Declares a single observable item that raises change notifications.
 */
using GeneratedCommon;

namespace WelneLio.Inventories
{
    public interface INotifyItemChangedItem<T> : INotifyItemChanged<T>
    {
        T Item { get; }
    }
}
