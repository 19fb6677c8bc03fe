/*
 * Decodes one MessagePack value from a ReadBuffer. Unpack handles strings and nil first, then
 * passes any other format byte to the private UnpackNumber, which returns a Number tagged with its
 * kind. Unpack then boxes the member that matches that kind. The public UnpackNumber reads the
 * format byte itself, so it accepts nil, bools and numbers, and it throws on strings.
 */
using System;
using System.Text;

namespace GeneratedCommon.Serialization.Binary
{
	/// <summary>
	/// Reads single values written by <see cref="MessagePackPacker"/>. Integers come back as long
	/// (uint 64 as ulong), so any integer kind can be read from them.
	/// </summary>
	public static class MessagePackUnpacker
	{
		public static Number UnpackNumber(ref ReadBuffer buffer) => UnpackNumber(ref buffer, buffer.ReadByte());

		/// <summary>
		/// A string, null, or a boxed number.
		/// </summary>
		public static object Unpack(ref ReadBuffer buffer)
		{
			var format = buffer.ReadByte();
			// Fixstr is 0xa0 to 0xbf with the length in the low five bits; 0xa3 starts a
			// three-byte string.
			if ((format & 0xe0) == 0xa0) return buffer.ReadString(Encoding.UTF8, format & 0x1f);

			switch (format)
			{
				case 0xc0: return null;
				case 0xd9: return buffer.ReadString(Encoding.UTF8, buffer.ReadByte());
				case 0xda: return buffer.ReadString(Encoding.UTF8, buffer.ReadUInt16());
				case 0xdb: return buffer.ReadString(Encoding.UTF8, (int)buffer.ReadUInt32());
			}

			var number = UnpackNumber(ref buffer, format);
			switch (number.Type)
			{
				case NumberType._bool: return number.Bool;
				case NumberType._float: return number.Float;
				case NumberType._double: return number.Double;
				case NumberType._ulong: return number.Ulong;
				default: return number.Long;
			}
		}

		private static Number UnpackNumber(ref ReadBuffer buffer, byte format)
		{
			// 0x00 to 0x7f is the value itself; 0xe0 to 0xff is a negative fixint, so 0xff casts
			// to -1.
			if (format <= 0x7f) return new Number((long)format);
			if (format >= 0xe0) return new Number((long)(sbyte)format);

			switch (format)
			{
				// Reached only through the public UnpackNumber, because Unpack returns null for
				// 0xc0 before it gets here.
				case 0xc0: return default(Number);
				case 0xc2: return new Number(false);
				case 0xc3: return new Number(true);
				case 0xca: return new Number(buffer.ReadSingle());
				case 0xcb: return new Number(buffer.ReadDouble());
				case 0xcc: return new Number((long)buffer.ReadByte());
				case 0xcd: return new Number((long)buffer.ReadUInt16());
				case 0xce: return new Number((long)buffer.ReadUInt32());
				// Only uint 64 stays unsigned, since it can exceed long.MaxValue; every uint 32
				// value fits in a long.
				case 0xcf: return new Number(buffer.ReadUInt64());
				case 0xd0: return new Number((long)(sbyte)buffer.ReadByte());
				case 0xd1: return new Number((long)buffer.ReadInt16());
				case 0xd2: return new Number((long)buffer.ReadInt32());
				case 0xd3: return new Number(buffer.ReadInt64());
				default: throw new FormatException($"Not a MessagePack number: 0x{format:x2}.");
			}
		}
	}
}
