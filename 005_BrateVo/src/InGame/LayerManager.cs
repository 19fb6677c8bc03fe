using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The scene's layer objects (LayerName), found by name. A layer the scene lacks is made when
    /// first asked for (and again after the scene that held it is gone), with the mesh parts the
    /// map layer draws its tiles with.
    /// </summary>
    public static class LayerManager
    {
        static readonly Dictionary<string, GameObject> _layers = new Dictionary<string, GameObject>();

        public static GameObject GetLayer(string name)
        {
            GameObject layer;
            if (!_layers.TryGetValue(name, out layer) || layer == null)
            {
                layer = GameObject.Find(name);
                if (layer == null)
                {
                    layer = new GameObject(name);
                    layer.AddComponent<MeshFilter>();
                    layer.AddComponent<MeshRenderer>();
                }
                _layers[name] = layer;
            }
            return layer;
        }
    }
}
