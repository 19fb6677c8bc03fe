namespace WelneLio.Timeline
{
    /// <summary>
    /// How many times an animation runs; Forever runs it until it is cancelled.
    /// </summary>
    public struct RepeatBehavior
    {
        public RepeatBehavior(int count)
        {
            Count = count;
        }

        /// <summary>
        /// 0 means forever.
        /// </summary>
        public int Count { get; }

        public static RepeatBehavior Once => new RepeatBehavior(1);

        public static RepeatBehavior Forever => new RepeatBehavior(0);
    }
}
