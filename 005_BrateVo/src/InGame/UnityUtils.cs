using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Makes objects from prefabs: UI views (from Resources) under a parent, and the dungeon's
    /// objects (from the asset bundle) in the world.
    /// </summary>
    public static class UnityUtils
    {
        public enum DevelopmentButtonType
        {
            Small,
        }

        public enum RectAnchor
        {
            TopLeft,
            TopRight,
        }

        /// <summary>
        /// The UI prefab at the path under the parent, at its own size; null when there is none.
        /// </summary>
        public static GameObject CreateUIView(string path, GameObject parent)
        {
            var prefab = Resources.Load<GameObject>(path);
            return prefab == null ? null : Object.Instantiate(prefab, parent.transform, false);
        }

        /// <summary>
        /// The prefab of the asset bundle at the path, in the world.
        /// </summary>
        public static GameObject Create(string path)
        {
            return Object.Instantiate(AssetBundleAssetLoader.Load<GameObject>(path));
        }

        /// <summary>
        /// As Create, under the layer object.
        /// </summary>
        public static GameObject Create(string path, GameObject layer)
        {
            var go = Create(path);
            go.transform.SetParent(layer.transform, true);
            return go;
        }

        /// <summary>
        /// The anchor (and pivot) that puts a view in that corner of its parent.
        /// </summary>
        public static Vector2 GetAnchorPosition(RectAnchor anchor)
        {
            return anchor == RectAnchor.TopLeft ? new Vector2(0f, 1f) : new Vector2(1f, 1f);
        }

        /// <summary>
        /// A development button with the label, in the corner of the parent, moved by (x, y).
        /// </summary>
        public static CommonButton CreateButton(GameObject parent, string label, DevelopmentButtonType type, float x, float y, RectAnchor anchor)
        {
            var button = CreateUIView("Prefabs/Development/" + type + "/CommonButton", parent).GetComponent<CommonButton>();
            var rt = button.GetComponent<RectTransform>();
            var p = GetAnchorPosition(anchor);
            rt.anchorMin = p;
            rt.anchorMax = p;
            rt.pivot = p;
            rt.anchoredPosition = new Vector2(x, y);
            button.Label = label;
            return button;
        }
    }
}
