using System;

namespace WelneLio.Common
{
    /// <summary>
    /// A count out of a total, such as 3/10.
    /// </summary>
    public class Fraction<T> where T : IConvertible
    {
        public Fraction(T top, T bottom)
        {
            Top = top;
            Bottom = bottom;
        }

        public T Top { get; }

        public T Bottom { get; }

        /// <summary>
        /// Top over Bottom, from 0 to 1 for a count within its total; 0 when the total is 0.
        /// </summary>
        public double ToProgress()
        {
            var bottom = Bottom.ToDouble(null);
            return bottom == 0 ? 0 : Top.ToDouble(null) / bottom;
        }
    }
}
