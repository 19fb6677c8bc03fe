using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// An abstract base record: its fields are shared by its child types, and a discriminator picks
	/// the child type to create.
	/// </summary>
	public class MergedBaseTypeInfo : ComplexTypeInfo
	{
		private readonly Type[] _childTypes;

		public MergedBaseTypeInfo(Type type, IEnumerable<RecordFieldInfo> fields, int hashCode, Type[] childTypes, Func<object, IRecordAccessor> getAccessor = null)
			: base(type, fields, hashCode, null, getAccessor)
		{
			_childTypes = childTypes;
		}

		public override bool IsBase => true;

		public override object GetInstance() => throw new NotSupportedException($"{Type} is a base record; create one of its child types.");

		public override RecordTypeInfo GetType(int discriminator)
		{
			var child = _childTypes.Select(TypeRepository.Get).FirstOrDefault(x => x.Discriminator == discriminator);
			if (child == null) throw new KeyNotFoundException($"{Type} has no child type with discriminator {discriminator}.");
			return child;
		}
	}
}
