using UnityEngine;

namespace InGame
{
    public static class LocExtensions
    {
        /// <summary>
        /// The world position of a cell's centre: x grows with Col, y shrinks with Row, and lower
        /// rows come nearer the camera (smaller z), so they are drawn over the rows above them.
        /// </summary>
        public static Vector3 ToPosition(this Loc loc)
        {
            return new Vector3(loc.Col * Config.ActualMapChipSize, -loc.Row * Config.ActualMapChipSize, -loc.Row * 0.001f);
        }
    }
}
