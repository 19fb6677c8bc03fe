/*
 * Batches map tiles into one quad mesh on a MeshRenderer instead of one object per tile. Rebuild
 * takes one MapChipInfo per cell and lays a tile-sized square around each cell's position. It
 * copies the sprite's UVs onto the square's corners and uploads the arrays as quads; cells without
 * a sprite get no quad. The renderer stays disabled until a non-empty Rebuild, and Clear or an
 * empty rebuild disables it again. Every quad is drawn with the texture of the first chip that has
 * a sprite.
 */
using UnityEngine;
using System.Linq;
using System;

namespace InGame
{
    class MapMeshBuilder
    {
        public struct MapChipInfo
        {
            public MapChipInfo(Loc loc, Sprite sprite) : this()
            {
                Loc = loc;
                Sprite = sprite;
            }

            public Loc Loc { get; private set; }

            public Sprite Sprite { get; private set; }
        }

        /// <summary>
        /// Holds a quad's four corners and exposes the sprite UVs reordered so that the UV at index
        /// v belongs to corner v.
        /// </summary>
        struct VerticesAndUVs
        {
            public Vector3[] Vertices { get; private set; }

            Vector2[] _uvs;

            public VerticesAndUVs(Vector3[] vertices, Vector2[] uvs)
            {
                Vertices = vertices;
                _uvs = uvs;
            }

            /// <summary>
            /// Corner v takes sprite.uv in the order 0, 2, 3, 1; for example, corner 1 gets uv[2].
            /// Indices outside 0 to 3 throw.
            /// </summary>
            public Vector2 this[int uvIndex]
            {
                get
                {
                    switch (uvIndex) {
                        case 0:
                            return _uvs[0];
                        case 1:
                            return _uvs[2];
                        case 2:
                            return _uvs[3];
                        case 3:
                            return _uvs[1];
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                }
            }
        }

        MeshRenderer _meshRenderer;
        Mesh _mesh;

        const int VertexCount = 4;

        /// <summary>
        /// Corners are produced as top-left, top-right, bottom-left, bottom-right. This order walks
        /// them around the edge (top-left, top-right, bottom-right, bottom-left), as quad topology
        /// needs.
        /// </summary>
        static readonly int[] _indicesPack = new int[] {
            0, 1, 3, 2
        };

        int[] _indices;

        Vector2[] _uvs;
        Vector3[] _vertices;

        public MapMeshBuilder(MeshRenderer meshRenderer)
        {
            _meshRenderer = meshRenderer;
            // The new mesh becomes the filter's shared mesh, so Rebuild and Clear change what this
            // renderer draws directly.
            _mesh = _meshRenderer.GetComponent<MeshFilter>().sharedMesh = new Mesh();
            _meshRenderer.enabled = false;
        }

        public void Rebuild(MapChipInfo[] mapChips)
        {
            if (_meshRenderer == null) {
                return;
            }

            if (mapChips.Length == 0) {
                _meshRenderer.enabled = false;
                _mesh.Clear();
                return;
            }

            // Arrays are reallocated only when the cell count changes. Otherwise they are zeroed,
            // so the trailing slots left unused by skipped chips hold no data from an earlier
            // rebuild.
            if (_indices == null || _indices.Length != mapChips.Length * VertexCount) {
                _indices = new int[mapChips.Length * VertexCount];
                _vertices = new Vector3[mapChips.Length * VertexCount];
                _uvs = new Vector2[mapChips.Length * VertexCount];
            } else {
                System.Array.Clear(_indices, 0, _indices.Length);
                System.Array.Clear(_vertices, 0, _vertices.Length);
                System.Array.Clear(_uvs, 0, _uvs.Length);
            }

            // If no chip has a sprite, First throws.
            var tex = mapChips.First(x => x.Sprite != null).Sprite.texture;
            _meshRenderer.material.mainTexture = tex;

            float halfSize = Config.ActualMapChipSize / 2f;
            int index = 0;
            for (int i = 0; i < mapChips.Length; i++) {
                var mapChip = mapChips[i];
                if (mapChip.Sprite == null) {
                    continue;
                }

                var center = mapChip.Loc.ToPosition();

                var vertUV = GetVerticesAndUVs(mapChip.Sprite, center, halfSize);

                // Each drawn chip fills four consecutive slots from baseIndex, so the second drawn
                // chip uses slots 4 to 7.
                int baseIndex = index;
                for (int v = 0; v < VertexCount; v++) {
                    _indices[index] = baseIndex + _indicesPack[v];
                    _vertices[index] = vertUV.Vertices[v];
                    _uvs[index] = vertUV[v];
                    ++index;
                }
            }

            _mesh.Clear();
            _mesh.vertices = _vertices;
            _mesh.uv = _uvs;
            // Indices are set after the vertices, because they must refer to vertices already on
            // the mesh.
            _mesh.SetIndices(_indices, MeshTopology.Quads, 0);
            _mesh.RecalculateBounds();

            _meshRenderer.enabled = true;
        }

        public void Clear()
        {
            _meshRenderer.enabled = false;
            _mesh.Clear();
        }

        /// <summary>
        /// Bit 0 of i picks the x side (clear means left) and bit 1 the y side (clear means top).
        /// With halfSize 32 and center (100, 50, 0), corner 0 is (68, 82, 0) and corner 3 is (132,
        /// 18, 0).
        /// </summary>
        Vector3[] CalculateVertices(Sprite sprite, Vector3 center, float halfSize)
        {
            var result = new Vector3[VertexCount];
            for (int i = 0; i < VertexCount; i++) {
                float signX = ((i & 0x1) == 0) ? -1f : 1f;
                float signY = ((i & 0x2) == 0) ? 1f : -1f;

                result[i] = center + new Vector3(halfSize * signX, halfSize * signY);
            }

            return result;
        }

        VerticesAndUVs GetVerticesAndUVs(Sprite sprite, Vector3 center, float halfSize)
        {
            var vertices = CalculateVertices(sprite, center, halfSize);
            return new VerticesAndUVs(vertices, sprite.uv);
        }
    }
}
