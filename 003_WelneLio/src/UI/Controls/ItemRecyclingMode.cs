/*
 * Lists three modes for items: recycle them, clear when empty, or clear.
 */
namespace WelneLio.UI.Controls
{
    public enum ItemRecyclingMode
    {
        Recycling,
        ClearWhenEmpty,
        Clear,
    }
}
