using UnityEngine;
using WelneLio.UI.Controls;

namespace WelneLio.Support.Unity
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Instantiates the prefab under the parent, keeping the prefab's local values.
        /// </summary>
        public static GameObject Create(this GameObject prefab, GameObject parent)
        {
            var obj = Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
            obj.name = prefab.name;
            return obj;
        }

        /// <summary>
        /// Instantiates the prefab under the parent and returns its T component.
        /// </summary>
        public static T Create<T>(this GameObject prefab, GameObject parent) where T : Component
            => prefab.Create(parent).GetComponent<T>();

        public static void SetLayerRecursively(this GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }

        /// <summary>
        /// Clears the data context of every binding target in the object and its children, so
        /// nothing stays bound to an item that is gone.
        /// </summary>
        public static void ClearDataContextRecursive(this GameObject obj)
        {
            foreach (var target in obj.GetComponentsInChildren<IBindingTarget>(true))
            {
                target.DataContext = null;
            }
        }

        /// <summary>
        /// Shows the object with the data context set on its binding targets.
        /// </summary>
        public static void Enable(this GameObject obj, object dataContext)
        {
            obj.SetActive(true);
            foreach (var target in obj.GetComponents<IBindingTarget>())
            {
                target.DataContext = dataContext;
            }
        }

        /// <summary>
        /// Hides the object and clears the data context of its binding targets.
        /// </summary>
        public static void Disable(this GameObject obj)
        {
            foreach (var target in obj.GetComponents<IBindingTarget>())
            {
                target.DataContext = null;
            }
            obj.SetActive(false);
        }

        public static void Destroy(this GameObject obj)
        {
            Object.Destroy(obj);
        }
    }
}
