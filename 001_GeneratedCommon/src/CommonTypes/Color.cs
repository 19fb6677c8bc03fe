/*
 * Holds a color with an optional alpha and registers its field layout with TypeRepository, so
 * generic code can read and write it by field index. Both accessors use the same mapping: index 0
 * is a, 1 is r, 2 is g and 3 is b. This mapping must stay in step with the RecordFieldInfo order
 * in the static constructor.
 */
using GeneratedCommon.Reflection;

namespace GeneratedCommon.CommonTypes
{
	public struct Color : IRecordAccessor, IRecordNumberAccessor
	{
		/// <summary>
		/// Null means no alpha was given. A default Color leaves it null while R, G and B are 0.
		/// </summary>
		private byte? _A;
		private byte _R;
		private byte _G;
		private byte _B;

		public override string ToString() => $"A={A}, R={R}, G={G}, B={B}";

		public byte? A
		{
			get => _A;
			set => _A = value;
		}

		public byte R
		{
			get => _R;
			set => _R = value;
		}

		public byte G
		{
			get => _G;
			set => _G = value;
		}

		public byte B
		{
			get => _B;
			set => _B = value;
		}

		public Color(byte? a = null, byte r = 0, byte g = 0, byte b = 0)
		{
			_A = a;
			_R = r;
			_G = g;
			_B = b;
		}

		/// <summary>
		/// Registers the field names, their indices and the factory that creates an empty Color
		/// before fields are filled in by index.
		/// </summary>
		static Color() => TypeRepository.Register(typeof(Color), new ComplexTypeInfo(typeof(Color), new[]{new RecordFieldInfo(typeof(byte?), "a", 0, true), new RecordFieldInfo(typeof(byte), "r", 1, true), new RecordFieldInfo(typeof(byte), "g", 2, true), new RecordFieldInfo(typeof(byte), "b", 3, true)}, -1029929315, () => new Color(), null));
	
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return A;
				case 1: return R;
				case 2: return G;
				case 3: return B;
				// An unknown index reads as null instead of throwing.
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return A;
				case 1: return R;
				case 2: return G;
				case 3: return B;
				// An unknown index gives a default Number.
				default: return new GeneratedCommon.Serialization.Number();
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// These are unboxing casts, so value must be a boxed byte (or null for A). A boxed
				// int throws InvalidCastException. An unknown index is ignored.
				case 0: A = (byte?)value; break;
				case 1: R = (byte)value; break;
				case 2: G = (byte)value; break;
				case 3: B = (byte)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: A = (byte?)value; break;
				case 1: R = (byte)value; break;
				case 2: G = (byte)value; break;
				case 3: B = (byte)value; break;
			}
		}
	}
}
