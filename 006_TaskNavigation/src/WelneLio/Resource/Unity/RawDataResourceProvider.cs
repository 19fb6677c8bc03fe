using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
    /// <summary>
    /// Gives the raw data of the text assets another provider loads: their bytes (T = byte[]) or
    /// their text (T = string). A null task means the provider has no such asset.
    /// </summary>
    public class RawDataResourceProvider : IResourceProvider
    {
        private readonly IResourceProvider _provider;

        public RawDataResourceProvider(IResourceProvider provider)
        {
            _provider = provider;
        }

        public Task<T> LoadAsync<T>(string path)
        {
            return _provider.LoadAsync<TextAsset>(path)?.OnSuccess(asset =>
                typeof(T) == typeof(string) ? (T)(object)asset?.text : (T)(object)asset?.bytes);
        }

        public void Dispose()
        {
            _provider.Dispose();
        }
    }
}
