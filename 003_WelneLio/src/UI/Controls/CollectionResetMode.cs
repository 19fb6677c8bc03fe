/*
 * Chooses whether a collection resets always or only when its data context changes.
 */
namespace WelneLio.UI.Controls
{
    public enum CollectionResetMode
    {
        ResetAll,
        ResetIfDataContextChanged,
    }
}
