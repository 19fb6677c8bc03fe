using System;
using System.Collections.Generic;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// A record derived from a base record; it is written with its discriminator first.
	/// </summary>
	public class MergedChildTypeInfo : ComplexTypeInfo
	{
		private readonly int _discriminator;

		public MergedChildTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, Func<object> getInstance, int discriminator, Func<object, IRecordAccessor> getAccessor = null)
			: base(type, fields, hashCode, getInstance, getAccessor)
		{
			_discriminator = discriminator;
		}

		public override bool IsChild => true;

		public override int? Discriminator => _discriminator;
	}
}
