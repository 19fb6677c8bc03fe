using UnityEngine;

namespace InGame
{
    /// <summary>
    /// A straight flight from Start to End.
    /// </summary>
    public struct Line
    {
        public Line(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
        }

        public Vector3 Start { get; private set; }
        public Vector3 End { get; private set; }
    }
}
