/*
 * Singleton type info for types with no data: every factory returns null, and both serializers
 * skip such values.
 */
using System;

namespace GeneratedCommon.Reflection
{
	internal class EmptyTypeInfo : RecordTypeInfo
	{
		private EmptyTypeInfo()
		{
		}

		public static readonly EmptyTypeInfo Instance = new EmptyTypeInfo();

		public override Type Type => null;

		public override IRecordAccessor GetAccessor(object instance) => null;
		public override Array GetArray(int length) => null;
		public override object GetInstance() => null;
	}
}
