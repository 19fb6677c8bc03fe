using UnityEngine;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// The size of the screen's view port, which the dungeon's drawing scale is taken from.
    /// </summary>
    public class ScreenSetting
    {
        public ScreenSetting(Vector2 viewPortSize)
        {
            ViewPortSize = viewPortSize;
        }

        public Vector2 ViewPortSize { get; }
    }
}
