using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Dialog
{
    /// <summary>
    /// A view that opens dialogs: DialogExtensions finds its dialog group through its data bag.
    /// </summary>
    public interface IDialogUser : IComposite
    {
    }
}
