namespace InGame
{
    /// <summary>
    /// Tells whether a value has fallen to a percentage of its maximum (an HP or hunger alert).
    /// </summary>
    public class ThresholdChecker
    {
        readonly int _thresholdPercent;

        public ThresholdChecker(int thresholdPercent)
        {
            _thresholdPercent = thresholdPercent;
        }

        /// <summary>
        /// value is at most thresholdPercent percent of max; e.g. 25 % of 40 is 10, so 10 is and
        /// 11 is not.
        /// </summary>
        public bool EqualOrLessThan(int value, int max)
        {
            return value * 100L <= (long)max * _thresholdPercent;
        }
    }
}
