using BrateVo.Drama.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    /// <summary>
    /// The view of one element: a text showing the element's text.
    /// </summary>
    public class ElementView : MonoBehaviour, IElementView
    {
        public GameObject GameObject => gameObject;

        public Element Element { get; private set; }

        public void SetElement(Element element)
        {
            Element = element;
            name = element.Name;
            (GetComponent<Text>() ?? gameObject.AddComponent<Text>()).text = element.Text;
        }
    }
}
