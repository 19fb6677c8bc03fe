using System;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// What the serializers and the cloner know of a type: how to create it, its arrays, and how
	/// to reach its fields.
	/// </summary>
	public abstract class RecordTypeInfo
	{
		protected RecordTypeInfo()
		{
		}

		/// <summary>
		/// hashCode is the generator's hash of the record's layout.
		/// </summary>
		protected RecordTypeInfo(int hashCode)
		{
			HashCode = hashCode;
		}

		public int HashCode { get; }

		public abstract Type Type { get; }

		/// <summary>
		/// Numbers, strings and times, which are written as they are.
		/// </summary>
		public virtual bool IsSimple => false;

		/// <summary>
		/// A base record whose concrete type is chosen by a discriminator.
		/// </summary>
		public virtual bool IsBase => false;

		/// <summary>
		/// A record derived from a base record; it carries its Discriminator.
		/// </summary>
		public virtual bool IsChild => false;

		public virtual int? Discriminator => null;

		public virtual IRecordAccessor GetAccessor(object instance) => instance as IRecordAccessor;

		public virtual Array GetArray(int length) => Array.CreateInstance(Type, length);

		public virtual object GetInstance() => Activator.CreateInstance(Type);

		/// <summary>
		/// The child type of a base record that has the given discriminator.
		/// </summary>
		public virtual RecordTypeInfo GetType(int discriminator) => throw new NotSupportedException($"{Type} has no child types.");
	}
}
