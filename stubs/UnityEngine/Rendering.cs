// Stand-in for the Unity engine (Camera, Canvas, CanvasGroup, Renderer, MeshRenderer, SpriteRenderer, MeshFilter, Mesh, Material, Sprite, Texture, Collider, AudioListener, RectTransformUtility): values kept, nothing drawn.
using System;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Quads = 2,
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;

        public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D { name = name }); } }
        /// <summary>
        /// rect always spans the whole texture, and uv is always one full-texture quad. Unity takes
        /// both from the sprite's own area within its texture.
        /// </summary>
        public Rect rect { get { return new Rect(0f, 0f, texture.width, texture.height); } }
        public Vector2[] uv { get { return new[] { new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(0f, 0f), new Vector2(1f, 0f) }; } }
    }

    public class Material : Object
    {
        public Material() { }

        public Texture mainTexture { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Bounds bounds { get; set; }
        private int[] m_Indices = new int[0];
        private MeshTopology m_Topology;

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            m_Indices = new int[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            var min = vertices[0];
            var max = vertices[0];
            foreach (var v in vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>
        /// The submesh argument is ignored and the indices are not checked. Unity uses the submesh
        /// and rejects out-of-range indices.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            m_Indices = (int[])indices.Clone();
            m_Topology = topology;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material material
        {
            // Here the first read creates an empty Material. Unity's getter instead instantiates a
            // copy of the shared material.
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera" in the live scene, as in Unity.</summary>
        public static Camera main
        {
            get
            {
                foreach (var o in EngineLoop.EnumerateLiveObjects(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the point unchanged. Unity projects it through the camera to pixel coordinates,
        /// with depth in z.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        /// <summary>No projection: a world point is its own screen point.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);
        }
    }
}
