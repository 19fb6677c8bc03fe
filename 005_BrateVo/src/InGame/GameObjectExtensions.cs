using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Helpers on plain sprite objects of the dungeon (such as a screen mask).
    /// </summary>
    public static class GameObjectExtensions
    {
        public static void ScaleBy(this GameObject gameObject, float factor)
        {
            gameObject.transform.localScale = gameObject.transform.localScale * factor;
        }

        /// <summary>
        /// Sets the alpha of every sprite of the object and its children, keeping their colours.
        /// </summary>
        public static void SetAlpha(this GameObject gameObject, float alpha)
        {
            foreach (var renderer in gameObject.GetComponentsInChildren<SpriteRenderer>(true))
            {
                var color = renderer.color;
                renderer.color = new Color(color.r, color.g, color.b, alpha);
            }
        }
    }
}
