/*
 * Gives the two layout axes, horizontal and vertical.
 */
namespace WelneLio.UI.Controls
{
    // 直線方向
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
