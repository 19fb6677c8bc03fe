using System;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// Nullable value types; their values are stored as the element type.
	/// </summary>
	public class NullableTypeInfo : RecordTypeInfo
	{
		public RecordTypeInfo ElementType { get; }

		internal NullableTypeInfo(Type type, RecordTypeInfo elementType)
		{
			Type = type;
			ElementType = elementType;
		}

		public override Type Type { get; }

		public override object GetInstance() => null;
	}
}
