/*
 * Declares storage rooted at a base path on the local device.
 */
namespace WelneLio.Storage
{
    public interface ILocalStorage : IStorage
    {
        string BasePath { get; }
    }
}
