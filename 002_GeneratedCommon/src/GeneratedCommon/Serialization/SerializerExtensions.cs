/*
 * Extension methods on ISerializerFactory that turn objects into streams, byte arrays or UTF-8
 * strings and back. Each call gets a fresh serializer or deserializer from the factory and
 * disposes it before returning, and the written buffer is read before that disposal.
 */
using System;
using System.IO;
using System.Text;
using GeneratedCommon.Collections;

namespace GeneratedCommon.Serialization
{
	public static class SerializerExtensions
	{
		public static void Serialize(this ISerializerFactory factory, object obj, Stream stream)
		{
			using(var serializer = factory.GetSerializer())
			{
				serializer.Serialize(obj);
				var data = serializer.Full;
				stream.Write(data.Array, data.Offset, data.Count);
			}
		}

		public static object Deserialize(this ISerializerFactory factory, Type t, ArraySegment<byte> data)
		{
			using(var deserializer = factory.GetDeserializer(data))
				return deserializer.Deserialize(t);
		}

		public static object Deserialize(this ISerializerFactory factory, Type t, byte[] data)
		{
			// A null array gives null instead of being wrapped.
			return data == null ? null : factory.Deserialize(t, new ArraySegment<byte>(data));
		}

		public static T Deserialize<T>(this ISerializerFactory factory, ArraySegment<byte> data)
		{
			var value = factory.Deserialize(typeof(T), data);
			// A null result, as from JSON null, becomes default(T), so a value-type T gets its
			// zero value.
			return value != null ? (T) value : default(T);
		}

		public static T Deserialize<T>(this ISerializerFactory factory, byte[] data)
		{
			return factory.Deserialize<T>(new ArraySegment<byte>(data));
		}

		public static T Deserialize<T>(this ISerializerFactory factory, Stream stream)
		{
			// The whole stream is read into memory first.
			return factory.Deserialize<T>(new ArraySegment<byte>(stream.ReadToEnd()));
		}

		public static byte[] SerializeToBytes(this ISerializerFactory factory, object obj)
		{
			if(obj == null) return null;
			var cached = obj as ICachedSerializable;
			// An object implementing ICachedSerializable that is already marked cached gets its
			// stored bytes back as they are, without serializing again.
			if(cached != null && cached.IsCached)
			{
				return cached.SerializedData;
			}

			ISerializer serializer = factory.GetSerializer();
			byte[] data;
			using(serializer)
			{
				serializer.Serialize(obj);
				// Copied to a new array before disposal so the returned bytes do not share the
				// serializer's internal buffer.
				data = serializer.Full.ToArray();
			}
			// The result is stored on the object and marked cached, so later calls return this
			// same array.
			if(cached != null)
			{
				cached.SerializedData = data;
				cached.IsCached = true;
			}
			return data;
		}

		public static object DeserializeFromBytes(this ISerializerFactory factory, byte[] data, Type t)
		{
			if(data == null) return null;
			using(var deserializer = factory.GetDeserializer(data))
				return deserializer.Deserialize(t);
		}

		public static object DeserializeFromBytes(this ISerializerFactory factory, ArraySegment<byte> data, Type t)
		{
			using(var deserializer = factory.GetDeserializer(data))
				return deserializer.Deserialize(t);
		}

		public static T DeserializeFromBytes<T>(this ISerializerFactory factory, byte[] data)
		{
			// Casts directly, so unlike Deserialize<T>, a null result for a value-type T throws
			// instead of giving default.
			return (T) factory.DeserializeFromBytes(data, typeof(T));
		}

		public static T DeserializeFromBytes<T>(this ISerializerFactory factory, ArraySegment<byte> data)
		{
			return (T) factory.DeserializeFromBytes(data, typeof(T));
		}

		private static readonly Encoding _encoding = Encoding.UTF8;

		public static string SerializeToString(this ISerializerFactory factory, object obj)
		{
			// The serialized bytes are decoded as UTF-8 text.
			return obj == null ? null : _encoding.GetString(factory.SerializeToBytes(obj));
		}

		public static object DeserializeFromString(this ISerializerFactory factory, string data, Type t)
		{
			// The string is encoded to UTF-8 bytes before deserializing.
			return data == null ? null : factory.DeserializeFromBytes(_encoding.GetBytes(data), t);
		}

		public static T DeserializeFromString<T>(this ISerializerFactory factory, string data)
		{
			if(data == null) return default(T);
			return factory.DeserializeFromBytes<T>(_encoding.GetBytes(data));
		}
	}
}
