using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;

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

        /// <summary>
        /// Masters of a few kinds only, written in the data file's form from the given responses.
        /// </summary>
        public static Task<MasterRepository> LoadAsync(params object[] responses)
        {
            var entries = responses.Select(x => $"\"key\":\"{x.GetType().Name.Replace("Response", "")}\",\"response\":{JsonSerializerFactory.Serialize(x)}");
            return LoadAsync("{" + string.Join(",", entries) + "}");
        }
    }
}
