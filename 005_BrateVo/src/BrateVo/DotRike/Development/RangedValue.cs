using System;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// A value kept between a minimum and a maximum.
    /// </summary>
    public struct RangedValue
    {
        public RangedValue(string label, float value, float min, float max)
        {
            Label = label;
            Min = min;
            Max = max;
            Value = Math.Min(max, Math.Max(min, value));
        }

        public string Label { get; private set; }

        public float Value { get; private set; }

        public float Min { get; private set; }

        public float Max { get; private set; }

        /// <summary>
        /// The same range holding value, clamped: 12 in 0..10 gives 10.
        /// </summary>
        public RangedValue With(float value)
        {
            return new RangedValue(Label, value, Min, Max);
        }
    }
}
