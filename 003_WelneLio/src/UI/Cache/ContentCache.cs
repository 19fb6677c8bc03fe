/*
 * Pools instances of one prefab so list content can be reused instead of recreated. Released
 * objects sit inactive in a stack, parented under a cache-layer GameObject. GetContent pops one,
 * or creates one when the stack is empty, moves it under the caller's parent and activates it.
 * ReleaseContent reverses those steps and pushes the object back.
 */
using System.Collections.Generic;
using WelneLio.Support.Unity;
using WelneLio.UI.Controls;
using UnityEngine;

namespace WelneLio.UI.Cache
{
    public class ContentCache<TComponent> where TComponent : Component
    {
        private GameObject _contentPrefab;
        private GameObject _cacheLayer;
        /// <summary>
        /// Holds only released, inactive instances; objects handed out by GetContent are not
        /// tracked until they are released.
        /// </summary>
        private Stack<GameObject> _cache = new Stack<GameObject>();

        public ContentCache(int initialCount, GameObject contentPrefab, GameObject cacheLayer)
        {
            _cacheLayer = cacheLayer;
            _contentPrefab = contentPrefab;

            for (int i = 0; i < initialCount; i++)
            {
                var obj = CreateContent();
                _cache.Push(obj);
            }
        }

        public TComponent GetContent(GameObject parent)
        {
            // An empty stack is not an error: a new instance is created on demand, so initialCount
            // only sets how many are built up front.
            var obj = _cache.Count > 0 ? _cache.Pop() : CreateContent();
            Activate(obj, parent);

            return obj.GetComponent<TComponent>();
        }

        public void ReleaseContent(TComponent content)
        {
            var obj = content.gameObject;

            Deactivate(obj);
            _cache.Push(obj);
        }

        public void ClearCache()
        {
            // Only pooled objects are destroyed; instances still handed out stay alive.
            foreach (var cache in _cache)
            {
                DestroyCache(cache);
            }
            _cache.Clear();
        }

        internal static void DestroyCache(TComponent x)
        {
            DestroyCache(x.gameObject);
        }
        private static void DestroyCache(GameObject x)
        {
            // Unity's overloaded null check also treats already-destroyed objects as null, so a
            // pooled object destroyed elsewhere is skipped.
            if (x == null) return;
            var obj = x.gameObject;
            if (obj == null) return;
            UnityEngine.Object.Destroy(obj);
        }

        GameObject CreateContent()
        {
            var obj = _contentPrefab.gameObject.Create(_cacheLayer);
            obj.SetActive(false);
            return obj;
        }

        private void Activate(GameObject obj, GameObject parent)
        {
            // Passing false keeps the item's local position, rotation and scale rather than
            // preserving its world placement.
            obj.transform.SetParent(parent.transform, false);
            obj.SetLayerRecursively(parent.layer);
            obj.SetActive(true);
        }

        private void Deactivate(GameObject obj)
        {
            obj.SetActive(false);
            obj.ClearDataContextRecursive();
            obj.transform.SetParent(_cacheLayer.transform, false);
        }
    }
}
