/*
 * Declares a collection of identified items, enumerable and looked up by identity.
 */
using GeneratedCommon;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public interface IInventory<T> where T : IIdentifiable
    {
        IEnumerable<T> Items { get; }

        T GetItem(Identity id);
    }
}
