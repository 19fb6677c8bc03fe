using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class ContentFactoryExtensions
    {
        /// <summary>
        /// The factory's prefabs by the name of the data context type each one shows (its
        /// [DataContextType], or else its name).
        /// </summary>
        public static Dictionary<string, GameObject> CreatePrefabTables(this IContentFactory factory)
        {
            var table = new Dictionary<string, GameObject>();
            var prefabs = new[] { factory.ContentPrefab }.Concat(factory.ContentPrefabs ?? new GameObject[0]).Where(x => x != null);
            foreach (var prefab in prefabs)
            {
                var type = prefab.GetComponents<IDataContextType>().Select(x => x.DataContextType).FirstOrDefault(x => x != null);
                table[type != null ? type.Name : prefab.name] = prefab;
            }
            return table;
        }
    }
}
