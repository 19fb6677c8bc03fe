/*
 * Wraps a SpriteStudio stairs object created at a tile's position, with Visible and Dispose
 * forwarding straight to it. The factory converts the Loc to a position before creating the
 * object.
 */
using System;
using UnityEngine;

namespace InGame
{
    public class FieldStairs : IDisposable
    {
        SSStairs _ssStairs;

        public FieldStairs(SSStairs ssStairs)
        {
            _ssStairs = ssStairs;
        }

        public bool Visible { get { return _ssStairs.Visible; } set { _ssStairs.Visible = value; } }

        public void Dispose()
        {
            _ssStairs.Dispose();
        }
    }

    public static class FieldStairsFactory
    {
        public static FieldStairs Create(Loc loc)
        {
            var ssStairs = SSStairs.Create(loc.ToPosition());
            return new FieldStairs(ssStairs);
        }
    }
}
