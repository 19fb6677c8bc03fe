/*
 * Describes a type that is stored as it is; GetInstance gives null for string, which has no
 * parameterless constructor, and a default value for the others.
 */
using System;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// Numbers, strings, times and durations.
	/// </summary>
	internal class SimpleTypeInfo : RecordTypeInfo
	{
		internal SimpleTypeInfo(Type type)
		{
			Type = type;
		}

		public override Type Type { get; }

		public override bool IsSimple => true;

		public override object GetInstance() => Type == typeof(string) ? null : Activator.CreateInstance(Type);
	}
}
