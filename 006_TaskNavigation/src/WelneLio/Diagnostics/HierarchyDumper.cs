/*
 * Writes the active scene's object tree as text: each root object and then its children, depth
 * first, one per line, indented two spaces a level.
 */
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelneLio.Diagnostics
{
    public static class HierarchyDumper
    {
        /// <summary>
        /// The objects of the active scene, one a line, indented by depth; inactive ones are marked.
        /// </summary>
        public static string Dump()
        {
            var text = new StringBuilder();
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                Dump(root.transform, 0, text);
            }
            return text.ToString();
        }

        private static void Dump(Transform transform, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(transform.name);
            // activeSelf, not activeInHierarchy: a child under an inactive parent is marked only
            // if it is inactive itself.
            if (!transform.gameObject.activeSelf) text.Append(" (inactive)");
            text.AppendLine();
            for (var i = 0; i < transform.childCount; i++)
            {
                Dump(transform.GetChild(i), depth + 1, text);
            }
        }
    }
}
