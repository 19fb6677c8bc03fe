namespace WelneLio.Timeline
{
    /// <summary>
    /// Maps the progress of an animation (0 to 1) to the progress of its value, in the given mode.
    /// </summary>
    public abstract class EasingFunctionBase
    {
        public EasingMode Mode { get; set; }

        /// <summary>
        /// The curve for EaseIn; the other modes are made from it.
        /// </summary>
        protected abstract double EaseInCore(double t);

        public double Ease(double t)
        {
            switch (Mode)
            {
                case EasingMode.EaseIn:
                    return EaseInCore(t);
                case EasingMode.EaseOut:
                    return 1 - EaseInCore(1 - t);
                default:
                    return t < 0.5 ? EaseInCore(t * 2) / 2 : 1 - EaseInCore((1 - t) * 2) / 2;
            }
        }
    }
}
