using System;
using System.Globalization;
using System.Text;

namespace GeneratedCommon.Text
{
	/// <summary>
	/// A view of UTF-8 bytes in a shared array; nothing is decoded until asked.
	/// </summary>
	public struct Utf8String
	{
		private static readonly byte[] TrueBytes = Encoding.UTF8.GetBytes("true");
		private static readonly byte[] FalseBytes = Encoding.UTF8.GetBytes("false");
		private static readonly byte[] NullBytes = Encoding.UTF8.GetBytes("null");

		/// <summary>
		/// Dates are written as JST clock time without a zone.
		/// </summary>
		private static readonly TimeSpan JstOffset = TimeSpan.FromHours(9);

		public Utf8String(byte[] array)
			: this(array, 0, array.Length)
		{
		}

		public Utf8String(byte[] array, int offset, int count)
			: this(new ArraySegment<byte>(array, offset, count))
		{
		}

		public Utf8String(ArraySegment<byte> buffer)
		{
			Buffer = buffer;
		}

		public ArraySegment<byte> Buffer { get; }

		public int Length => Buffer.Count;

		/// <summary>
		/// Reads a decimal integer; a number with a fraction or an exponent is read as a float and
		/// truncated.
		/// </summary>
		public long GetInt()
		{
			var array = Buffer.Array;
			var i = Buffer.Offset;
			var end = i + Buffer.Count;
			var negative = i < end && array[i] == (byte)'-';
			if (negative || (i < end && array[i] == (byte)'+')) i++;
			if (i == end) throw new FormatException("Not a number: " + ToString());

			long value = 0;
			for (; i < end; i++)
			{
				var c = array[i];
				if (c < (byte)'0' || c > (byte)'9') return (long)GetFloat();
				value = unchecked(value * 10 + (c - '0'));
			}

			return negative ? -value : value;
		}

		public double GetFloat() => double.Parse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);

		/// <summary>
		/// Reads a date as the serializer writes it (yyyy/MM/dd HH:mm:ss, JST), or any date that
		/// carries its own offset.
		/// </summary>
		public DateTimeOffset DateTimeParse()
		{
			var text = ToString();
			if (DateTime.TryParseExact(text, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var jst))
				return new DateTimeOffset(jst, JstOffset);

			return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
		}

		public bool EqualsTrue() => Equals(TrueBytes);
		public bool EqualsFalse() => Equals(FalseBytes);
		public bool EqualsNull() => Equals(NullBytes);

		private bool Equals(byte[] bytes)
		{
			if (Buffer.Count != bytes.Length) return false;
			for (var i = 0; i < bytes.Length; i++)
			{
				if (Buffer.Array[Buffer.Offset + i] != bytes[i]) return false;
			}
			return true;
		}

		public override string ToString() => Buffer.Array == null ? "" : Encoding.UTF8.GetString(Buffer.Array, Buffer.Offset, Buffer.Count);
	}
}
