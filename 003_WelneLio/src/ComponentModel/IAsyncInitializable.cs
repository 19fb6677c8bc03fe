using System.Threading;
using System.Threading.Tasks;

namespace WelneLio.ComponentModel
{
    /// <summary>
    /// A data context that must finish its own asynchronous set-up before a view shows it.
    /// </summary>
    public interface IAsyncInitializable
    {
        Task InitializeAsync(CancellationToken ct);
    }
}
