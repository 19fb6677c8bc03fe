/*
 * Exposes a settable on/off state for toggleable content.
 */
namespace WelneLio.UI.Controls
{
    public interface IToggleContent
    {
        bool IsOn { get; set; }
    }
}
