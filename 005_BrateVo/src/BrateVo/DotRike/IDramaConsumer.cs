using WelneLio.UI.Controls;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A view that plays dramas (PlayDrama), with the DramaManager of its data bag.
    /// </summary>
    public interface IDramaConsumer : IComposite
    {
    }
}
