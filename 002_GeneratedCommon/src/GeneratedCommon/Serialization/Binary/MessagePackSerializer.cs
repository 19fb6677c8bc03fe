/*
 * Writes objects into a buffer in the layout MessagePackDeserializer reads. Numbers and strings
 * are packed directly, TimeSpans as ticks, and dates as milliseconds from a shared base. Enums go
 * as 64-bit integers, arrays as a count then each element, and aliases as their wrapped value.
 * Records go as a discriminator for child types, a presence bitmask, then each non-null field.
 */
using System;
using System.Collections;

using GeneratedCommon.Reflection;

namespace GeneratedCommon.Serialization.Binary
{
	internal class MessagePackSerializer : ISerializer
	{
		private WriteBuffer _buffer;

		public MessagePackSerializer()
		{
			_buffer = new WriteBuffer(512);
		}

		public ArraySegment<byte> Full => _buffer.Full;

		private void Pack(long val) => MessagePackPacker.Pack(ref _buffer, val);

		public void Dispose()
		{
		}

		/// <summary>
		/// Writes a Number in its own width; a null Number becomes a MessagePack nil. The TimeSpan
		/// case writes Long, which the reader turns back with TimeSpan.FromTicks.
		/// </summary>
		public void SerializeNumber(Number value)
		{
			switch (value.Type)
			{
				case NumberType._null:
					MessagePackPacker.PackNull(ref _buffer);
					break;
				case NumberType._int:
					MessagePackPacker.Pack(ref _buffer, value.Int);
					break;
				case NumberType._double:
					MessagePackPacker.Pack(ref _buffer, value.Double);
					break;
				case NumberType._long:
					MessagePackPacker.Pack(ref _buffer, value.Long);
					break;
				case NumberType._byte:
					MessagePackPacker.Pack(ref _buffer, value.Byte);
					break;
				case NumberType._bool:
					MessagePackPacker.Pack(ref _buffer, value.Bool);
					break;
				case NumberType._TimeSpan:
					MessagePackPacker.Pack(ref _buffer, value.Long);
					break;
				case NumberType._DateTime:
					PackDateTime((DateTime)value);
					break;
				case NumberType._DateTimeOffset:
					PackDateTime((DateTimeOffset)value);
					break;
				case NumberType._float:
					MessagePackPacker.Pack(ref _buffer, value.Float);
					break;
				case NumberType._uint:
					MessagePackPacker.Pack(ref _buffer, value.Uint);
					break;
				case NumberType._ulong:
					MessagePackPacker.Pack(ref _buffer, value.Ulong);
					break;
				case NumberType._short:
					MessagePackPacker.Pack(ref _buffer, value.Short);
					break;
				case NumberType._ushort:
					MessagePackPacker.Pack(ref _buffer, value.Ushort);
					break;
				case NumberType._sbyte:
					MessagePackPacker.Pack(ref _buffer, value.Sbyte);
					break;
			}
		}

		public void Serialize(object value)
		{
			// Known primitive, string and date types are matched by type pattern; anything else
			// falls through to the type repository below.
			switch (value)
			{
				case null:
					MessagePackPacker.PackNull(ref _buffer);
					return;
				case int n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case double n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case long n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case byte n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case bool n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case string n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case TimeSpan n:
					MessagePackPacker.Pack(ref _buffer, n.Ticks);
					return;
				case DateTime n:
					PackDateTime(n);
					return;
				case DateTimeOffset n:
					PackDateTime(n);
					return;
				case float n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case uint n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case ulong n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case short n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case ushort n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
				case sbyte n:
					MessagePackPacker.Pack(ref _buffer, n);
					return;
			}

			var t = value.GetType();
			var ti = TypeRepository.Get(t);

			// Empty types write nothing; the reader returns null for them without reading.
			if (ti.IsEmptyType()) return;
			else if (ti.IsEnum())
			{
				// Convert.ToInt64 accepts any enum underlying type; the reader converts the number
				// back through int.
				Pack(Convert.ToInt64(value));
			}
			else if (ti.IsArray())
			{
				var arr = (IList)value;

				Pack(arr.Count);

				foreach (var item in arr)
				{
					Serialize(item);
				}
			}
			else if (value is ITypeAlias a)
			{
				var val = a.Value;

				Serialize(val);
			}
			else
			{
				// Only child types write a discriminator, which the reader consumes for base and
				// child types alike.
				if (ti.IsChild)
				{
					Pack(ti.Discriminator.Value);
				}

				var accessor = ti.GetAccessor(value);
				var complex = (ComplexTypeInfo)ti;

				// The first pass sets bit i for each non-null field i: fields A, B, C with only B
				// null give binary 101, which is 5. After 64 shifts bit is zero, so fields past
				// the 64th set no bit.
				ulong bitmask = 0;
				ulong bit = 1;

				foreach (var info in complex.Fields)
				{
					var val = accessor.Get(info.Index);

					if (val != null) bitmask |= bit;

					bit <<= 1;
				}

				MessagePackPacker.Pack(ref _buffer, bitmask);

				// This pass must visit fields in the same order as the mask pass, because the
				// reader maps bit i to field i. Fields past the 64th have no bit and write nothing.
				var position = 0;
				foreach (var info in complex.Fields)
				{
					if (position++ >= 64) break;

					if (info.IsNumber && accessor is IRecordNumberAccessor nacc)
					{
						// Numeric fields are read through GetNumber and written only when the
						// Number is not null.
						var number = nacc.GetNumber(info.Index);

						if (!number.IsNull) SerializeNumber(number);
					}
					else
					{
						var val = accessor.Get(info.Index);

						if (val != null) Serialize(val);
					}
				}
			}
		}

		private void PackDateTime(DateTime d)
		{
			// Times before the base are clamped to zero, so they read back as the base time. The
			// long cast drops sub-millisecond parts; for example, 1.5 s after the base packs 1500.
			var diff = d < MessagePackSerializerFactory._baseLocalTime ? TimeSpan.Zero : d - MessagePackSerializerFactory._baseLocalTime;

			MessagePackPacker.Pack(ref _buffer, (long)diff.TotalMilliseconds);
		}

		private void PackDateTime(DateTimeOffset d)
		{
			// Same scheme for offsets, measured from the UTC base instant.
			var diff = d < MessagePackSerializerFactory._baseTime ? TimeSpan.Zero : d - MessagePackSerializerFactory._baseTime;

			MessagePackPacker.Pack(ref _buffer, (long)diff.TotalMilliseconds);
		}
	}
}
