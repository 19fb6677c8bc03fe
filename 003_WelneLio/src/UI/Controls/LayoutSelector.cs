using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A selector that lays its item views out itself inside a scroll rect, along Orientation.
    /// </summary>
    public abstract class LayoutSelector : Selector
    {
        [SerializeField]
        Orientation _orientation = Orientation.Vertical;

        public Orientation Orientation => _orientation;

        /// <summary>
        /// The scroll rect around the list.
        /// </summary>
        public virtual ScrollRect ScrollRect => GetComponentInParent<ScrollRect>();

        public RectTransform ItemsContainerTransform => (RectTransform)ItemsContainer.transform;

        /// <summary>
        /// The size of the part of the list that is seen: the scroll rect's own.
        /// </summary>
        public Vector2 ViewportSize => ((RectTransform)ScrollRect.transform).rect.size;
    }
}
