using System;
using System.IO;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Api;

namespace Game.Tests.Masters
{
    /// <summary>
    /// Loads masters the way the program does: MasterApi over the API core over DummyJsonApiClient.
    /// </summary>
    static class MasterData
    {
        public static string ShippedJson => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "DummyApi.json"));

        public static ApiCore Core(string json) => new ApiCore(new DummyJsonApiClient(json), null, false);

        public static Task<MasterRepository> LoadAsync(string json) => MasterRepository.LoadAsync(new MasterApi(Core(json)));
    }
}
