/*
 * Reads a buffer written by MessagePackSerializer back into objects. A single ReadBuffer cursor is
 * shared by every recursive call, so values must be read in exactly the order they were written.
 * Numbers and dates are single numbers, arrays are a count followed by elements, and aliases are
 * their inner value. Records are an optional discriminator, a presence bitmask, then only the
 * present fields. An empty buffer gives null or a default Number.
 */
using System;
using System.Linq;

using GeneratedCommon.Reflection;

namespace GeneratedCommon.Serialization.Binary
{
	internal class MessagePackDeserializer : IDeserializer
	{
		private ReadBuffer _data;
		/// <summary>
		/// Total input length, kept to bound array counts.
		/// </summary>
		private readonly int _size;

		public MessagePackDeserializer(ArraySegment<byte> data)
		{
			_data = new ReadBuffer(data);
			_size = data.Count;
		}

		private Number UnpackNumber() => MessagePackUnpacker.UnpackNumber(ref _data);
		private string UnpackString() => (string)MessagePackUnpacker.Unpack(ref _data);

		public void Dispose()
		{
		}

		/// <summary>
		/// Unwraps nullables and aliases to reach the underlying numeric type. Any other type
		/// returns default(Number) without consuming input.
		/// </summary>
		public Number DeserializeNumber(Type t)
		{
			if (_data.IsEmpty) return default(Number);
			else if (t.IsPrimitive)
			{
				return UnpackNumber();
			}
			else if (t == typeof(TimeSpan))
			{
				return new Number(TimeSpan.FromTicks(UnpackNumber().Long));
			}
			else if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
			{
				var l = UnpackNumber();

				// Dates are milliseconds from the shared base time; for example, 1000 becomes the
				// base plus one second.
				return (Number)(MessagePackSerializerFactory._baseLocalTimeOffset + TimeSpan.FromMilliseconds((long)l));
			}
			else if (t.IsNullable())
			{
				return DeserializeNumber(t.GetGenericArguments()[0]);
			}
			else if (t.IsEnum)
			{
				return UnpackNumber();
			}
			else if (t.IsAlias())
			{
				var tt = t.GetAliasOrigin();

				return DeserializeNumber(tt);
			}
			else return default(Number);
		}

		public object Deserialize(Type t)
		{
			if (_data.IsEmpty) return null;
			else if (t.IsPrimitive || t == typeof(TimeSpan) || t == typeof(DateTime) || t == typeof(DateTimeOffset))
			{
				var n = UnpackNumber();

				// A packed nil becomes null for any of these types.
				if (n.Type == NumberType._null) return null;

				if (t == typeof(int))
				{
					return (int)n;
				}
				else if (t == typeof(double))
				{
					return (double)n;
				}
				else if (t == typeof(bool))
				{
					return (bool)n;
				}
				else if (t == typeof(long))
				{
					return (long)n;
				}
				else if (t == typeof(byte))
				{
					return (byte)n;
				}
				else if (t == typeof(sbyte))
				{
					return (sbyte)n;
				}
				else if (t == typeof(short))
				{
					return (short)n;
				}
				else if (t == typeof(ushort))
				{
					return (ushort)n;
				}
				else if (t == typeof(uint))
				{
					return (uint)n;
				}
				else if (t == typeof(ulong))
				{
					return (ulong)n;
				}
				else if (t == typeof(float))
				{
					return (float)n;
				}
				else if (t == typeof(TimeSpan))
				{
					return TimeSpan.FromTicks((long)n);
				}
				else if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
				{
					return MessagePackSerializerFactory._baseLocalTimeOffset + TimeSpan.FromMilliseconds((long)n);
				}
			}
			else
			{
				if (t == typeof(string))
				{
					return UnpackString();
				}
				else if (t.IsNullable())
				{
					return Deserialize(t.GetGenericArguments()[0]);
				}
				else if (t.IsEnum)
				{
					var n = UnpackNumber();

					if (n.Type == NumberType._null) return null;

					return Enum.ToObject(t, (int)n);
				}
			}

			var ti = TypeRepository.Get(t);

			if (ti.IsEmptyType()) return null;
			else if (ti.IsArray())
			{
				int len = (int)UnpackNumber();

				// every element occupies at least one byte of the input
				if (len < 0 || len > _size) throw new FormatException("Invalid array length.");

				var instance = ti.GetArray(len);
				var tii = ((ArrayTypeInfo)ti).ElementType.Type;

				for (var i = 0; i < len; i++)
				{
					var obj = Deserialize(tii);

					instance.SetValue(obj, i);
				}

				return instance;
			}
			else if (t.IsAlias())
			{
				var tt = t.GetAliasOrigin();

				var obj = Deserialize(tt);

				if (obj == null) return null;

				var at = (AliasTypeInfo)ti;

				return at.GetAlias(obj);
			}
			else
			{
				// The first number is nil for a null record. Otherwise, for base and child types
				// it is the discriminator the serializer wrote, and the bitmask follows.
				var c = UnpackNumber();

				if (c.Type == NumberType._null) return null;

				if (ti.IsBase)
				{
					var discrim = (int)c;

					// The discriminator selects the concrete subtype whose fields are then read.
					ti = ti.GetType(discrim);
					c = UnpackNumber();
				}
				else if (ti.IsChild)
				{
					// The type is already known, so the discriminator is skipped and the bitmask
					// read.
					c = UnpackNumber();
				}

				var instance = ti.GetInstance();
				var accessor = ti.GetAccessor(instance);

				var complex = (ComplexTypeInfo)ti;
				var count = complex.Fields.Count();

				// Bit i marks field i present. With three fields and a mask of 5 (binary 101), the
				// first and third are read and the second keeps its constructed value. After 64
				// shifts the mask is zero, so later fields are never read.
				var bitmask = (ulong)c;

				foreach (var info in complex.Fields)
				{
					var present = bitmask & 1;

					bitmask >>= 1;

					if (present == 0) continue;

					if (info.IsNumber && accessor is IRecordNumberAccessor macc)
					{
						var number = DeserializeNumber(info.Type.Type);

						macc.SetNumber(info.Index, number);
					}
					else
					{
						var obj = Deserialize(info.Type.Type);

						accessor.Set(info.Index, obj);
					}
				}

				return instance;
			}
		}
	}
}
