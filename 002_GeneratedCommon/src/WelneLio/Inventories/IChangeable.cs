/*
 * Declares an object that applies an inventory change, optionally deferred, and returns a
 * disposable.
 */
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public interface IChangeable<T>
    {
        ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred);
    }
}
