/*
 * Describes a record type by its ordered fields, an instance factory and an optional accessor
 * factory. Each field key is stored as UTF-8 bytes mapped to the field's position. A field can
 * therefore be found from a string, or straight from a slice of encoded input without decoding it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GeneratedCommon;
using GeneratedCommon.Collections;
using GeneratedCommon.Text;

namespace GeneratedCommon.Reflection
{
	public class ComplexTypeInfo : RecordTypeInfo
	{
		private RecordFieldInfo[] _fields;
		private CompactDictionary<byte[], int, FarmHashEqualityComparer> _fieldKeyTable;

		private readonly Func<object, IRecordAccessor> _getAccessor;
		private Func<object> _getInstance;

		public ComplexTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, Func<object> getInstance, Func<object, IRecordAccessor> getAccessor = null)
			: base(hashCode)
		{
			_getInstance = getInstance;
			_getAccessor = getAccessor;

			Type = type;
			_fields = fields as RecordFieldInfo[] ?? fields.ToArray();
			_fieldKeyTable = new CompactDictionary<byte[], int, FarmHashEqualityComparer>(fields.Select((info, index) => new KeyValuePair<byte[], int>(Encoding.UTF8.GetBytes(info.Key), index)));
		}

		public override Type Type { get; }

		public IEnumerable<RecordFieldInfo> Fields => _fields;

		public RecordFieldInfo GetField(string key)
		{
			// A missing key yields default(RecordFieldInfo) rather than an exception.
			if (!_fieldKeyTable.TryGet<string, FarmHashStringEqualityComparer>(key, out var i)) return default(RecordFieldInfo);

			return _fields[i];
		}

		/// <summary>
		/// Lets a reader look up a field straight from input bytes; the asymmetric comparer matches
		/// the segment against the stored byte arrays.
		/// </summary>
		public RecordFieldInfo GetField(ArraySegment<byte> key)
		{
			if (!_fieldKeyTable.TryGet<ArraySegment<byte>, FarmHashAsymmetricEqualityComparer>(key, out var i)) return default(RecordFieldInfo);

			return _fields[i];
		}

		/// <summary>
		/// Without an accessor delegate, the instance itself is expected to implement
		/// IRecordAccessor.
		/// </summary>
		public override IRecordAccessor GetAccessor(object instance) => _getAccessor != null ? _getAccessor(instance) : (IRecordAccessor)instance;
		public override object GetInstance() => _getInstance();
	}
}
