using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Handles shared by the dungeon scene.
    /// </summary>
    public static class Global
    {
        static Transform _spriteStudioView;

        /// <summary>
        /// The parent of the characters' and effects' sprites; made when first needed (and again
        /// after the scene that held it is gone).
        /// </summary>
        public static Transform SpriteStudioView
        {
            get
            {
                if (_spriteStudioView == null)
                {
                    _spriteStudioView = new GameObject("SpriteStudioView").transform;
                }
                return _spriteStudioView;
            }
        }
    }
}
