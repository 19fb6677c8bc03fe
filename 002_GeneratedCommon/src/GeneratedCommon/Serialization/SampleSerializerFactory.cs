/*
 * Writes an object graph as text lines and reads it back. A null is an empty line, a simple value
 * is its ToString text, and an array is a count line followed by its items. A complex object is an
 * optional discriminator line followed by a name line and a value for each field, recursing into
 * nested values. The factory wraps the input bytes in a reader or hands out a fresh writer, and
 * both sides take type layout from TypeRepository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GeneratedCommon.Reflection;
namespace GeneratedCommon.Serialization {
	/// <summary>
	/// A sample serializer that verbosely serializes names and values on new lines.
	/// Simple and handy, but not for production.
	/// </summary>
	public class SampleSerializerFactory : ISerializerFactory {
		public IDeserializer GetDeserializer(ArraySegment<byte> data) {
			return new SampleDeserializer(new StreamReader(new MemoryStream(data.Array, data.Offset, data.Count)));
		}
		public ISerializer GetSerializer() {
			return new SampleSerializer();
		}
	}
	class SampleSerializer : ISerializer {
		MemoryStream _m;
		StreamWriter _s;
		public SampleSerializer() {
			_m = new MemoryStream();
			_s = new StreamWriter(_m);
		}
		/// <summary>
		/// Flushes the writer first so buffered text reaches the stream, then returns a copy of
		/// everything written so far.
		/// </summary>
		public ArraySegment<byte> Full { get { _s.Flush(); return new ArraySegment<byte>(_m.ToArray()); } }
		public void Dispose() {
			_s.Dispose();
		}

		public void Serialize(object value) {
			// A null value writes an empty line, which the reader takes for a null.
			if (value == null) {
				_s.WriteLine();
				return;
			}
			var type = TypeRepository.Get(value.GetType());

			if (type.IsSimple) {
				_s.WriteLine(value.ToString());
				return;
			}

			if (type.IsArray()) {
				var col = (System.Collections.IList)value;
				_s.WriteLine(col.Count);
				foreach (var item in col)
					Serialize(item);
				return;
			}

			if (type.IsChild)
				_s.WriteLine(type.Discriminator.Value);

			var accessor = type.GetAccessor(value);
			var cmp = (ComplexTypeInfo)type;
			foreach (var f in cmp.Fields) {
				_s.WriteLine(f.Key);
				var v = accessor.Get(f.Index);
				Serialize(v);
			}
		}
	}
	class SampleDeserializer : IDeserializer {
		StreamReader _s;
		public SampleDeserializer(StreamReader s) {
			_s = s;
		}
		public void Dispose() {
			_s.Dispose();
		}

		public object Deserialize(Type t) {
			// An empty line is a null; a string reads it as an empty string.
			if (t != typeof(string) && (_s.Peek() == '\r' || _s.Peek() == '\n')) {
				_s.ReadLine();
				return null;
			}
			// Only int, double and string are parsed directly here; a nullable type is read as its
			// underlying type.
			if (t.IsPrimitive || t == typeof(string)) {
				if (t == typeof(int))
					return int.Parse(_s.ReadLine());
				if (t == typeof(double))
					return double.Parse(_s.ReadLine());
				if (t == typeof(string))
					return _s.ReadLine();
			} else if (t.IsNullable()) {
				return Deserialize(t.GetGenericArguments()[0]);
			}

			var type = TypeRepository.Get(t);

			if (type.IsArray()) {
				var count = int.Parse(_s.ReadLine());
				var array = type.GetArray(count);
				var itemType = ((ArrayTypeInfo)type).ElementType.Type;
				for (int i = 0; i < count; i++) {
					var item = Deserialize(itemType);
					array.SetValue(item, i);
				}
				return array;
			}

			// For a base type the next line is an int key, which GetType turns into the concrete
			// type to build.
			if (type.IsBase) {
				var name = _s.ReadLine();
				var key = int.Parse(name);
				type = type.GetType(key);
			}

			var instance = type.GetInstance();
			var accessor = type.GetAccessor(instance);
			var cmp = (ComplexTypeInfo)type;
			// Counting the fields down stops the loop after that many name and value pairs, so a
			// nested object does not consume lines that belong to its parent; the loop also ends
			// when the input runs out.
			int left = cmp.Fields.Count();
			while (true) {
				var name = _s.ReadLine();
				if (name == null)
					break;
				var field = cmp.GetField(name);
				var value = Deserialize(field.Type.Type);
				accessor.Set(field.Index, value);
				if (--left == 0)
					break;
			}
			return instance;
		}
	}
}
