using System;

namespace WelneLio.Timeline
{
    /// <summary>
    /// The length of an animation.
    /// </summary>
    public struct Duration
    {
        public Duration(int milliseconds)
        {
            TimeSpan = TimeSpan.FromMilliseconds(milliseconds);
        }

        public TimeSpan TimeSpan { get; }
    }
}
