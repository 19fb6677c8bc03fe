/*
 * Chooses whether items allow no selection, one selection or many.
 */
namespace WelneLio.UI.Controls
{
    public enum ItemsSelectionMode
    {
        None,
        Single,
        Multiple,
    }
}
