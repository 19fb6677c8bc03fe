using System;

namespace GeneratedCommon.Reflection
{
	public class EnumTypeInfo : RecordTypeInfo
	{
		internal EnumTypeInfo(Type t)
		{
			Type = t;
		}

		public override Type Type { get; }

		/// <summary>
		/// Converts the given integer to a value of the enum type.
		/// </summary>
		public object GetValue(int value) => Enum.ToObject(Type, value);
	}
}
