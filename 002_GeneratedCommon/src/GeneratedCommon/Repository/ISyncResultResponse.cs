/*
 * Declares a response carrying a sync result of a given type.
 */
namespace GeneratedCommon.Repository
{
    public interface ISyncResultResponse<TSyncResult>
    {
        TSyncResult SyncResult { get; }
    }
}
