/*
 * Four asynchronous startup calls: server URL, current date and time, resource settings and master
 * version. Each call returns a task of its own response type and takes an optional cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.DotRike
{
    public interface IStartupApi
    {
        Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default(CancellationToken));
        Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default(CancellationToken));
        Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default(CancellationToken));
    }
}
