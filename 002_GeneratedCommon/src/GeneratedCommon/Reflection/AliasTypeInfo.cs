/*
 * Describes alias wrapper types. Each alias holds one value of an original record type, and
 * accessors are obtained by unwrapping to that value. GetAlias rebuilds a wrapper by calling the
 * alias type's one-argument constructor.
 */
using System;

namespace GeneratedCommon.Reflection
{
	public class AliasTypeInfo : RecordTypeInfo
	{
		public RecordTypeInfo OriginalType { get; }

		internal AliasTypeInfo(Type aliasType, RecordTypeInfo originalType)
		{
			Type = aliasType;
			OriginalType = originalType;
		}

		public override Type Type { get; }

		public override IRecordAccessor GetAccessor(object instance)
		{
			// Field access goes through the wrapped value. An instance that does not implement
			// ITypeAlias makes the as-cast yield null, so this line throws.
			var inst = (instance as ITypeAlias).Value;

			return OriginalType.GetAccessor(inst);
		}

		public object GetAlias(object value) => Activator.CreateInstance(Type, value);
	}

	public static class RecordTypeInfoExtensions
	{
		public static bool IsAlias(this RecordTypeInfo ti) => ti is AliasTypeInfo;
		public static bool IsArray(this RecordTypeInfo ti) => ti is ArrayTypeInfo;
		public static bool IsEmptyType(this RecordTypeInfo ti) => ti is EmptyTypeInfo;
		public static bool IsEnum(this RecordTypeInfo ti) => ti is EnumTypeInfo;
		public static bool IsNullable(this RecordTypeInfo ti) => ti is NullableTypeInfo;
	}
}
