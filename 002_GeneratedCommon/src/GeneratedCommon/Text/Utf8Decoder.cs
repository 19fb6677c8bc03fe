using System;

namespace GeneratedCommon.Text
{
	public static class Utf8Decoder
	{
		/// <summary>
		/// Decodes the code point that starts at index and returns how many bytes it takes (1 to
		/// 4). A malformed or cut-off sequence gives U+FFFD for its first byte.
		/// </summary>
		public static byte TryDecode(ArraySegment<byte> source, int index, out uint codepoint)
		{
			var array = source.Array;
			var start = source.Offset + index;
			var left = source.Count - index;
			var b = array[start];

			byte count;
			if (b < 0x80) { codepoint = b; return 1; }
			else if ((b & 0xE0) == 0xC0) { count = 2; codepoint = (uint)(b & 0x1F); }
			else if ((b & 0xF0) == 0xE0) { count = 3; codepoint = (uint)(b & 0x0F); }
			else if ((b & 0xF8) == 0xF0) { count = 4; codepoint = (uint)(b & 0x07); }
			else { codepoint = 0xFFFD; return 1; }

			if (left < count) { codepoint = 0xFFFD; return 1; }

			for (var i = 1; i < count; i++)
			{
				var c = array[start + i];
				if ((c & 0xC0) != 0x80) { codepoint = 0xFFFD; return 1; }
				codepoint = (codepoint << 6) | (uint)(c & 0x3F);
			}

			return count;
		}

		/// <summary>
		/// True for a byte that starts a character, false for a continuation byte.
		/// </summary>
		public static bool IsFirstByte(byte b) => (b & 0xC0) != 0x80;
	}
}
