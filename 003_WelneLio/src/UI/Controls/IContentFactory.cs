/*
 * Supplies content prefabs, as a single prefab or an array, and an editor hook that adds prefabs.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public interface IContentFactory
    {
        GameObject ContentPrefab { get; }

        GameObject[] ContentPrefabs { get; }
    }

    public interface IEditorContentFactory
    {
        void AddPrefab(GameObject prefab);
    }
}
