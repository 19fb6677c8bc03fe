namespace GeneratedCommon.Text
{
	public static class BoyerMoore
	{
		/// <summary>
		/// Finds the pattern in text[start .. start + count) with the Horspool shift table; the
		/// result is relative to start, or -1 when it is not found.
		/// </summary>
		public static int IndexOf(byte[] text, int start, int count, byte[] pattern, int patternStart, int patternCount)
		{
			if (patternCount == 0) return 0;
			if (patternCount > count) return -1;

			var shift = new int[256];
			for (var i = 0; i < shift.Length; i++) shift[i] = patternCount;
			for (var i = 0; i < patternCount - 1; i++) shift[pattern[patternStart + i]] = patternCount - 1 - i;

			var last = patternCount - 1;
			for (var pos = 0; pos <= count - patternCount; pos += shift[text[start + pos + last]])
			{
				var j = last;
				while (j >= 0 && text[start + pos + j] == pattern[patternStart + j]) j--;
				if (j < 0) return pos;
			}

			return -1;
		}
	}
}
