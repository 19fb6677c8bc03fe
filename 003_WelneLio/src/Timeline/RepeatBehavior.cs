namespace WelneLio.Timeline
{
    /// <summary>
    /// How many times an animation runs.
    /// </summary>
    public struct RepeatBehavior
    {
        public RepeatBehavior(int count)
        {
            Count = count;
        }

        public int Count { get; }

        public static RepeatBehavior Once => new RepeatBehavior(1);
    }
}
