/*
 * Creates a fresh serializer or deserializer per call. It also holds the date base both use:
 * 1900-01-01 UTC, plus local DateTime and DateTimeOffset forms of it derived once at type
 * initialization.
 */
using System;

using GeneratedCommon;

namespace GeneratedCommon.Serialization.Binary
{
	public class MessagePackSerializerFactory : ISerializerFactory
	{
		public IDeserializer GetDeserializer(ArraySegment<byte> data) => new MessagePackDeserializer(data);

		public ISerializer GetSerializer() => new MessagePackSerializer();

		internal static readonly DateTimeOffset _baseTime = new DateTimeOffset(1900, 1, 1, 0, 0, 0, TimeSpan.Zero);
		internal static readonly DateTime _baseLocalTime = _baseTime.LocalDateTime;
		internal static readonly DateTimeOffset _baseLocalTimeOffset = DateTimeExtensions.ToLocalTime(_baseTime);

		public static MessagePackSerializerFactory Instance { get; } = new MessagePackSerializerFactory();
	}
}
