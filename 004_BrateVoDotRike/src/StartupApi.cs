using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;

namespace BrateVo.DotRike
{
    /// <summary>
    /// IStartupApi over the project's API core, posting under each method's name to "Startup/" plus
    /// that name. The calls without a request send an empty one. A GetServerUrl answer carrying a
    /// BaseUrl points the core's client there for every later call.
    /// </summary>
    public class StartupApi : IStartupApi
    {
        readonly ApiCore _core;

        public StartupApi(ApiCore core)
        {
            _core = core;
        }

        public Task<GetServerUrlResponse> GetServerUrlAsync(GetServerUrlRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetServerUrlRequest, GetServerUrlResponse>("GetServerUrl", "Startup/GetServerUrl", arg, false, false, ct);

        public Task<GetDateTimeNowResponse> GetDateTimeNowAsync(CancellationToken ct = default(CancellationToken))
            => _core.Post<object, GetDateTimeNowResponse>("GetDateTimeNow", "Startup/GetDateTimeNow", null, false, false, ct);

        public Task<GetResourceSettingResponse> GetResourceSettingAsync(GetResourceSettingRequest arg, CancellationToken ct = default(CancellationToken))
            => _core.Post<GetResourceSettingRequest, GetResourceSettingResponse>("GetResourceSetting", "Startup/GetResourceSetting", arg, false, false, ct);

        public Task<GetMasterVersionResponse> GetMasterVersionAsync(CancellationToken ct = default(CancellationToken))
            => _core.Post<object, GetMasterVersionResponse>("GetMasterVersion", "Startup/GetMasterVersion", null, false, false, ct);
    }
}
