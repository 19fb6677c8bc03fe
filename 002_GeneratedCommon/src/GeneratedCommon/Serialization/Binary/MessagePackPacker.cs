/*
 * Encodes nil, bools, integers, floats and strings as MessagePack values into a WriteBuffer. Every
 * integer overload widens to ulong or long, so one routine picks the format by magnitude.
 * Nonnegative values take the unsigned forms and negative values the signed forms. Multi-byte
 * payloads go through WriteBigEndian, which builds the format byte and payload on the stack and
 * writes them in one call.
 */
using System;
using System.Text;

namespace GeneratedCommon.Serialization.Binary
{
	/// <summary>
	/// Writes single values in the MessagePack format, each in its smallest form, multi-byte
	/// values in big-endian order.
	/// </summary>
	public static unsafe class MessagePackPacker
	{
		public static void PackNull(ref WriteBuffer buffer) => buffer.Write((byte)0xc0);

		public static void Pack(ref WriteBuffer buffer, bool value) => buffer.Write(value ? (byte)0xc3 : (byte)0xc2);

		public static void Pack(ref WriteBuffer buffer, byte value) => Pack(ref buffer, (ulong)value);
		public static void Pack(ref WriteBuffer buffer, ushort value) => Pack(ref buffer, (ulong)value);
		public static void Pack(ref WriteBuffer buffer, uint value) => Pack(ref buffer, (ulong)value);
		public static void Pack(ref WriteBuffer buffer, sbyte value) => Pack(ref buffer, (long)value);
		public static void Pack(ref WriteBuffer buffer, short value) => Pack(ref buffer, (long)value);
		public static void Pack(ref WriteBuffer buffer, int value) => Pack(ref buffer, (long)value);

		public static void Pack(ref WriteBuffer buffer, ulong value)
		{
			// Example: 200 is above the positive fixint limit 0x7f, so it is written as 0xcc 0xc8;
			// 300 becomes 0xcd 0x01 0x2c.
			if (value <= 0x7f) buffer.Write((byte)value);
			else if (value <= byte.MaxValue) { buffer.Write((byte)0xcc); buffer.Write((byte)value); }
			else if (value <= ushort.MaxValue) WriteBigEndian(ref buffer, 0xcd, value, 2);
			else if (value <= uint.MaxValue) WriteBigEndian(ref buffer, 0xce, value, 4);
			else WriteBigEndian(ref buffer, 0xcf, value, 8);
		}

		public static void Pack(ref WriteBuffer buffer, long value)
		{
			// Nonnegative values reuse the unsigned path, so int 5 and uint 5 give the same byte.
			// Negatives down to -32 fit a one-byte negative fixint, so -1 is 0xff, while -100
			// becomes 0xd0 0x9c.
			if (value >= 0) Pack(ref buffer, (ulong)value);
			else if (value >= -32) buffer.Write((byte)(sbyte)value);
			else if (value >= sbyte.MinValue) { buffer.Write((byte)0xd0); buffer.Write((byte)(sbyte)value); }
			else if (value >= short.MinValue) WriteBigEndian(ref buffer, 0xd1, (ulong)value, 2);
			else if (value >= int.MinValue) WriteBigEndian(ref buffer, 0xd2, (ulong)value, 4);
			else WriteBigEndian(ref buffer, 0xd3, (ulong)value, 8);
		}

		/// <summary>
		/// The IEEE bit pattern is written unchanged, so NaN payloads and signed zero are kept.
		/// </summary>
		public static void Pack(ref WriteBuffer buffer, float value) => WriteBigEndian(ref buffer, 0xca, (uint)BitConverter.SingleToInt32Bits(value), 4);

		public static void Pack(ref WriteBuffer buffer, double value) => WriteBigEndian(ref buffer, 0xcb, (ulong)BitConverter.DoubleToInt64Bits(value), 8);

		public static void Pack(ref WriteBuffer buffer, string value)
		{
			if (value == null)
			{
				PackNull(ref buffer);
				return;
			}

			var bytes = Encoding.UTF8.GetBytes(value);
			var length = (ulong)bytes.Length;
			// Up to 31 bytes, the length sits in the low five bits of the format byte; the length
			// counts UTF-8 bytes, not characters.
			if (length <= 31) buffer.Write((byte)(0xa0 | bytes.Length));
			else if (length <= byte.MaxValue) { buffer.Write((byte)0xd9); buffer.Write((byte)length); }
			else if (length <= ushort.MaxValue) WriteBigEndian(ref buffer, 0xda, length, 2);
			else WriteBigEndian(ref buffer, 0xdb, length, 4);
			buffer.Write(bytes);
		}

		/// <summary>
		/// Writes the format byte, then the low size bytes of value, most significant first.
		/// </summary>
		private static void WriteBigEndian(ref WriteBuffer buffer, byte format, ulong value, int size)
		{
			// Nine bytes hold the format byte plus the largest payload of eight bytes.
			var bytes = stackalloc byte[9];
			bytes[0] = format;
			for (var i = size; i > 0; i--)
			{
				// Filling from index size downwards puts the least significant byte last, which
				// gives big-endian order: 0x012c with size 2 becomes 0x01, 0x2c after the format
				// byte.
				bytes[i] = (byte)value;
				value >>= 8;
			}
			buffer.Write(bytes, size + 1);
		}
	}
}
