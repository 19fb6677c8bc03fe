using BrateVo.Drama.ViewModels;
using WelneLio.Resource;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    /// <summary>
    /// Makes the views of a scene's elements.
    /// </summary>
    public class ElementViewSource : MonoBehaviour
    {
        /// <summary>
        /// Where the elements' assets come from.
        /// </summary>
        public IResourceProvider ResourceProvider { get; set; }

        public IElementView Create(Element element, Transform parent)
        {
            var view = new GameObject(element.Name).AddComponent<ElementView>();
            view.transform.SetParent(parent, false);
            view.SetElement(element);
            return view;
        }
    }
}
