/*
 * Exposes a floating-point order value for objects that can be ordered.
 */
namespace WelneLio.UI.Controls
{
    public interface IOrderableObject
    {
        float Order { get; }
    }
}
