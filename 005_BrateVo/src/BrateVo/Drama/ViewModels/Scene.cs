using System.Collections.ObjectModel;

namespace BrateVo.Drama.ViewModels
{
    /// <summary>
    /// The stage of a drama: the elements shown now, in order.
    /// </summary>
    public class Scene
    {
        public ObservableCollection<Element> Elements { get; } = new ObservableCollection<Element>();
    }
}
