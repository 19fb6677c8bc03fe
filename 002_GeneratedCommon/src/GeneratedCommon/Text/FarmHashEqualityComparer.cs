using System;
using System.Collections.Generic;
using System.Text;

namespace GeneratedCommon.Text
{
	/// <summary>
	/// Compares UTF-8 keys by content. The three comparers below hash the same UTF-8 bytes the same
	/// way, so a table keyed by byte[] can be searched by string or by byte segment.
	/// </summary>
	public struct FarmHashEqualityComparer : IEqualityComparer<byte[]>
	{
		public bool Equals(byte[] x, byte[] y) => GeneratedCommon.Collections.ArraySegmentExtensions.SequenceEqual(x, y);

		public int GetHashCode(byte[] obj) => Hash(new ArraySegment<byte>(obj));

		/// <summary>
		/// 32-bit FNV-1a over the bytes.
		/// </summary>
		internal static int Hash(ArraySegment<byte> bytes)
		{
			var hash = 2166136261;
			for (var i = 0; i < bytes.Count; i++)
			{
				hash = unchecked((hash ^ bytes.Array[bytes.Offset + i]) * 16777619u);
			}
			return (int)hash;
		}
	}

	public struct FarmHashStringEqualityComparer : IAsymmetricEqualityComparer<byte[], string>
	{
		public bool Equals(byte[] x, string y) => GeneratedCommon.Collections.ArraySegmentExtensions.SequenceEqual(x, y);

		public int GetHashCode1(byte[] obj) => FarmHashEqualityComparer.Hash(new ArraySegment<byte>(obj));

		public int GetHashCode2(string obj) => FarmHashEqualityComparer.Hash(new ArraySegment<byte>(Encoding.UTF8.GetBytes(obj)));
	}

	public struct FarmHashAsymmetricEqualityComparer : IAsymmetricEqualityComparer<byte[], ArraySegment<byte>>
	{
		public bool Equals(byte[] x, ArraySegment<byte> y) => GeneratedCommon.Collections.ArraySegmentExtensions.SequenceEqual(x, y);

		public int GetHashCode1(byte[] obj) => FarmHashEqualityComparer.Hash(new ArraySegment<byte>(obj));

		public int GetHashCode2(ArraySegment<byte> obj) => FarmHashEqualityComparer.Hash(obj);
	}
}
