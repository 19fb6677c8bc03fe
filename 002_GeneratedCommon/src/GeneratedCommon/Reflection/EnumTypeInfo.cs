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
		/// The enum type has no constructor taking an int, so this call fails for any value passed
		/// in.
		/// </summary>
		public object GetValue(int value) => Activator.CreateInstance(Type, value);
	}
}
