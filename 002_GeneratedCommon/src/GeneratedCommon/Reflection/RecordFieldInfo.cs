using System;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// One field of a record: its key in the data, its index in the record's accessor, and whether
	/// it is read and written as a Number. A default value has a null Key.
	/// </summary>
	public struct RecordFieldInfo
	{
		private readonly Type _type;

		public RecordFieldInfo(Type type, string name, int index, bool isNumberType = false)
		{
			_type = type;
			Key = name;
			Index = index;
			IsNumber = isNumberType;
		}

		public string Key { get; }

		public int Index { get; }

		public bool IsNumber { get; }

		/// <summary>
		/// Looked up when first read, since a field's record type may register itself later.
		/// </summary>
		public RecordTypeInfo Type => TypeRepository.Get(_type);
	}
}
