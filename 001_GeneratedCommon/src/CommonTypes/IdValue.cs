/*
 * Pairs an Id with an int value in a mutable record registered with TypeRepository, and exposes
 * both fields by index. Index 0 is the id and index 1 is the value. The Number accessor reads and
 * writes the id as a plain int.
 */
using WelneLio.Inventories;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.CommonTypes
{
	public struct IdValue<TAssociated> : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
	{
		private Id<TAssociated> _Id;
		private int _Value;

		/// <summary>
		/// Converts the int to an Id explicitly and passes it to the main constructor.
		/// </summary>
		public IdValue(int id, int value) : this((Id<TAssociated>)id, value) { }

		public Id<TAssociated> Id
		{
			get => _Id;
			set => _Id = value;
		}

		public int Value
		{
			get => _Value;
			set => _Value = value;
		}

		public IdValue(Id<TAssociated> id = default(Id<TAssociated>), int value = 0)
		{
			_Id = id;
			_Value = value;
		}

		static IdValue() => TypeRepository.Register(typeof(IdValue<TAssociated>), new ComplexTypeInfo(typeof(IdValue<TAssociated>), new[]{new RecordFieldInfo(typeof(Id<TAssociated>), "id", 0, true), new RecordFieldInfo(typeof(int), "value", 1, true)}, 59536375, () => new IdValue<TAssociated>(), null));

		Identity IIdentifiable.Id => Id.Value.ToIdentity();

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Value;
			}
			// An unknown index reads as null.
			return null;
		}

		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (int)Id;
				case 1: return Value;
			}
			// An unknown index gives a default Number.
			return new GeneratedCommon.Serialization.Number();
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// value must be a boxed Id here, so a boxed int throws InvalidCastException.
				// SetNumber instead converts through int.
				case 0: Id = (Id<TAssociated>)value; break;
				case 1: Value = (int)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// The Number becomes an int first, then an Id.
				case 0: Id = (Id<TAssociated>)(int)value; break;
				case 1: Value = (int)value; break;
			}
		}
	}
}
