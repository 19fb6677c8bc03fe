/*
 * Exposes a typed result value that a view carries.
 */
namespace WelneLio.UI.Controls
{
    public interface IViewResult<TResult>
    {
        TResult Result { get; }
    }
}
