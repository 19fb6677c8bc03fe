using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Asks its children in order and answers with the first that has the asset.
    /// </summary>
    public class ResourceProviderGroup : IResourceProvider
    {
        public List<IResourceProvider> Children { get; } = new List<IResourceProvider>();

        public Task<T> LoadAsync<T>(string path)
        {
            return Children.Select(x => x.LoadAsync<T>(path)).FirstOrDefault(x => x != null);
        }

        public void Dispose()
        {
            foreach (var child in Children) child.Dispose();
        }
    }
}
