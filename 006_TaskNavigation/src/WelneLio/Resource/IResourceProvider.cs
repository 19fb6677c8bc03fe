using System;
using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Loads assets by path. A provider may answer a null task for an asset it does not have.
    /// </summary>
    public interface IResourceProvider : IDisposable
    {
        Task<T> LoadAsync<T>(string path);
    }
}
