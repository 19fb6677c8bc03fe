using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    /// <summary>
    /// Loads assets with Unity's Resources, from RootPath plus the path.
    /// </summary>
    public class UnityResourcesResourceProvider : IResourceProvider
    {
        public string RootPath { get; set; }

        public Task<T> LoadAsync<T>(string path) => LoadAsync<T>(Resources.LoadAsync(RootPath + path, typeof(T)));

        private static async Task<T> LoadAsync<T>(ResourceRequest request)
        {
            await request;
            return (T)(object)request.asset;
        }

        public void Dispose()
        {
        }
    }
}
