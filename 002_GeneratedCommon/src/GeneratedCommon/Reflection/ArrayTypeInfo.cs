/*
 * Describes an array type whose element's type info does the real work, creating both the array
 * and element instances.
 */
using System;

namespace GeneratedCommon.Reflection
{
	public class ArrayTypeInfo : RecordTypeInfo
	{
		public RecordTypeInfo ElementType { get; }

		internal ArrayTypeInfo(RecordTypeInfo elementType)
		{
			ElementType = elementType;
		}

		public override Type Type => ElementType.Type.MakeArrayType();

		public override Array GetArray(int length) => ElementType.GetArray(length);
		public override object GetInstance() => ElementType.GetInstance();
	}
}
