using System;

namespace GeneratedCommon
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// Japan Standard Time, which the server keeps.
		/// </summary>
		private static readonly TimeSpan JstOffset = TimeSpan.FromHours(9);

		/// <summary>
		/// The same instant at this machine's offset.
		/// </summary>
		public static DateTimeOffset ToLocalTime(DateTimeOffset value) => value.ToLocalTime();

		/// <summary>
		/// The clock time in Japan at that instant.
		/// </summary>
		public static DateTime ToJSTDateTime(this DateTimeOffset value) => value.ToOffset(JstOffset).DateTime;
	}
}
