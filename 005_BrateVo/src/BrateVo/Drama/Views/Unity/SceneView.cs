/*
 * Keeps one child view per element of the current scene, matching the views against the element
 * list whenever that list changes or the scene is replaced.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BrateVo.Drama.ViewModels;
using WelneLio.Resource;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    /// <summary>
    /// Shows a scene: one view per element, made by ElementViewFactory, kept in the scene's order.
    /// </summary>
    public class SceneView : MonoBehaviour
    {
        readonly List<IElementView> _elementViews = new List<IElementView>();
        Scene _scene;

        public ElementViewSource ElementViewFactory { get; set; }

        public IResourceProvider ResourceProvider { get; set; }

        public IEnumerable<IElementView> ElementViews => _elementViews;

        public Scene Scene
        {
            get { return _scene; }
            set
            {
                // Unsubscribes from the old scene first, so its changes no longer touch these
                // views.
                if (_scene != null) _scene.Elements.CollectionChanged -= OnElementsChanged;
                _scene = value;
                if (_scene != null) _scene.Elements.CollectionChanged += OnElementsChanged;
                // Syncs at once; the handler ignores its arguments, and a null scene removes every
                // view.
                OnElementsChanged(null, null);
            }
        }

        void OnElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var elements = _scene != null ? _scene.Elements.ToArray() : new Element[0];
            // ToArray copies the stale views so the list can change inside the loop.
            foreach (var view in _elementViews.Where(x => !elements.Contains(x.Element)).ToArray())
            {
                _elementViews.Remove(view);
                Destroy(view.GameObject);
            }
            // Only elements without a view get one, appended and parented under this object.
            foreach (var element in elements.Where(x => _elementViews.All(v => v.Element != x)))
            {
                _elementViews.Add(ElementViewFactory.Create(element, transform));
            }
        }
    }
}
