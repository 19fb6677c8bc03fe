using System.Globalization;

namespace WelneLio
{
    public static class NumberExtensions
    {
        /// <summary>
        /// The number with thousands separators, such as 12,345.
        /// </summary>
        public static string ToSeparateString(this long value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static string ToSeparateString(this int value)
        {
            return ((long)value).ToSeparateString();
        }

        /// <summary>
        /// The ratio as a percentage with that many decimals, such as 0.025 as 2.5%.
        /// </summary>
        public static string ToPercentage(this double value, int digits)
        {
            return (value * 100).ToString("F" + digits, CultureInfo.InvariantCulture) + "%";
        }

        /// <summary>
        /// The number padded with zeros to the number of digits, such as 007.
        /// </summary>
        public static string ToZeroPadding(this int value, int digits)
        {
            return value.ToString("D" + digits);
        }
    }
}
