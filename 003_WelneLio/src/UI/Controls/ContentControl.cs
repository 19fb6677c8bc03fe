using System.Collections.Generic;
using UnityEngine;
using WelneLio.Support.Unity;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Shows its data context through one content view: the prefab made for the data context's
    /// type (or a base type's; else the default prefab) is created under the control and its
    /// binding targets take the data context. A data context the same prefab shows reuses the
    /// view; null hides it.
    /// </summary>
    public class ContentControl : CommonPanel, IContentFactory
    {
        [SerializeField]
        GameObject _contentPrefab = null;

        [SerializeField]
        GameObject[] _contentPrefabs = null;

        Dictionary<string, GameObject> _prefabTable;
        GameObject _content;
        GameObject _contentPrefabUsed;

        public GameObject ContentPrefab => _contentPrefab;

        public GameObject[] ContentPrefabs => _contentPrefabs;

        protected override void SetData(object data)
        {
            if (data == null)
            {
                if (_content != null) _content.Disable();
                return;
            }

            var prefab = FindPrefab(data) ?? _contentPrefab;
            if (_content == null || _contentPrefabUsed != prefab)
            {
                if (_content != null) Destroy(_content);
                _content = prefab.Create(gameObject);
                _contentPrefabUsed = prefab;
            }
            _content.Enable(data);
        }

        GameObject FindPrefab(object data)
        {
            _prefabTable = _prefabTable ?? this.CreatePrefabTables();
            for (var type = data.GetType(); type != null; type = type.BaseType)
            {
                if (_prefabTable.TryGetValue(type.Name, out var prefab)) return prefab;
            }
            return null;
        }
    }
}
