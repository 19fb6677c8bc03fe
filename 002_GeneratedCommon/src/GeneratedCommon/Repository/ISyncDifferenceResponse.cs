/*
 * Declares a sync response exposing its difference items.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Repository
{
    public interface ISyncDifferenceResponse
    {
        IEnumerable<SyncDifferenceItem> Items { get; }
    }
}
