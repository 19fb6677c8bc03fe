/*
 * CopyTo moves data in 4096-byte chunks until Read returns zero, and ReadToEnd uses it to gather a
 * whole stream into a new byte array through a MemoryStream.
 */
using System.IO;

namespace GeneratedCommon.Serialization
{
	public static class StreamExtensions
	{
		public static void CopyTo(this Stream source, Stream destination)
		{
			var bytes = new byte[4096];
			int cnt;

			while((cnt = source.Read(bytes, 0, bytes.Length)) > 0)
			{
				destination.Write(bytes, 0, cnt);
			}
		}

		public static byte[] ReadToEnd(this Stream source)
		{
			using(var buffer = new MemoryStream())
			{
				CopyTo(source, buffer);
				return buffer.ToArray();
			}
		}
	}
}
