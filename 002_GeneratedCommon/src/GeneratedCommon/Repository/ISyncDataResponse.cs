/*
 * Declares a sync response exposing its data items.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Repository
{
    public interface ISyncDataResponse
    {
        IEnumerable<SyncDataItem> Items { get; }
    }
}
