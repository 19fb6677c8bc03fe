/*
 * Holds one value of a primitive number, bool, DateTime, DateTimeOffset or TimeSpan in a small
 * struct whose value fields all share the same bytes, with a NumberType tag saying which kind was
 * stored. Constructors and implicit conversions from each type, and from its nullable form, write
 * the value and set the tag. The conversion operators back out check the tag and throw
 * InvalidCastException on a mismatch. Integers of every width share one storage slot, so any
 * integer kind can be read as any other, while floating-point, bool and time values can be read
 * only as their own kind. The TryGet overloads and ToString are built on those conversion
 * operators.
 */
using System;
using System.Runtime.InteropServices;
namespace GeneratedCommon.Serialization {
	/// <summary>
	/// Explicit layout lets all value fields at offset 0 overlay each other; the tag at 8 and the
	/// minutes field at 10 lie past the widest 8-byte value, so writing a value never touches them.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct Number {
		[FieldOffset(0)]
		bool _bool;
		[FieldOffset(0)]
		byte _byte;
		[FieldOffset(0)]
		sbyte _sbyte;
		[FieldOffset(0)]
		short _short;
		[FieldOffset(0)]
		ushort _ushort;
		[FieldOffset(0)]
		int _int;
		[FieldOffset(0)]
		uint _uint;
		[FieldOffset(0)]
		long _long;
		[FieldOffset(0)]
		ulong _ulong;
		[FieldOffset(0)]
		float _float;
		[FieldOffset(0)]
		double _double;
		/// <summary>
		/// The kind tag that every conversion checks; it decides which overlaid field holds the
		/// meaningful value.
		/// </summary>
		[FieldOffset(8)]
		NumberType _type;
		/// <summary>
		/// Written only by the DateTimeOffset constructor and read only by the DateTimeOffset
		/// casts, holding the offset in minutes.
		/// </summary>
		[FieldOffset(10)]
		short _offset;

		/// <summary>
		/// Creates a value of the given kind with all value bytes zero; being internal, outside
		/// code sets kinds only through the typed constructors.
		/// </summary>
		internal Number(NumberType type) {
			this = new Number();
			_type = type;
		}

		/// <summary>
		/// These getters return the raw overlaid bytes without checking the tag, unlike the
		/// conversion operators below, so reading Double from an int-tagged value reinterprets its
		/// bits.
		/// </summary>
		public bool Bool { get { return _bool; } }
		public byte Byte { get { return _byte; } }
		public sbyte Sbyte { get { return _sbyte; } }
		public short Short { get { return _short; } }
		public ushort Ushort { get { return _ushort; } }
		public int Int { get { return _int; } }
		public uint Uint { get { return _uint; } }
		public long Long { get { return _long; } }
		public ulong Ulong { get { return _ulong; } }
		public float Float { get { return _float; } }
		public double Double { get { return _double; } }

		/// <summary>
		/// Every constructor first assigns a zeroed struct, which meets the struct
		/// definite-assignment rule and leaves at zero both _offset and the bytes a narrower field
		/// does not cover, here all but the bool's one byte.
		/// </summary>
		public Number(bool b) {
			this = new Number();
			_bool = b;
			_type = NumberType._bool;
		}
		/// <summary>
		/// Float and double write their own fields because only the float and double casts read
		/// them; after a float the upper four bytes stay zero.
		/// </summary>
		public Number(float b) {
			this = new Number();
			_float = b;
			_type = NumberType._float;
		}
		public Number(double b) {
			this = new Number();
			_double = b;
			_type = NumberType._double;
		}
		/// <summary>
		/// Signed integers are widened into _long, so the sign fills all eight bytes: new
		/// Number((sbyte)-1) holds all one bits, which read as -1 through any signed getter and as
		/// the maximum value through any unsigned one.
		/// </summary>
		public Number(sbyte b) {
			this = new Number();
			_long = b;
			_type = NumberType._sbyte;
		}
		public Number(short b) {
			this = new Number();
			_long = b;
			_type = NumberType._short;
		}
		public Number(int b) {
			this = new Number();
			_long = b;
			_type = NumberType._int;
		}
		public Number(long b) {
			this = new Number();
			_long = b;
			_type = NumberType._long;
		}
		/// <summary>
		/// Unsigned integers are widened into _ulong, so the high bytes are zero: new
		/// Number((byte)200) reads back as 200 through every integer getter except sbyte, which is
		/// too narrow and gives -56.
		/// </summary>
		public Number(byte b) {
			this = new Number();
			_ulong = b;
			_type = NumberType._byte;
		}
		public Number(ushort b) {
			this = new Number();
			_ulong = b;
			_type = NumberType._ushort;
		}
		public Number(uint b) {
			this = new Number();
			_ulong = b;
			_type = NumberType._uint;
		}
		public Number(ulong b) {
			this = new Number();
			_ulong = b;
			_type = NumberType._ulong;
		}

		/// <summary>
		/// Each type below gets a pair of implicit conversions; the nullable one maps null to the
		/// default Number, whose tag and value bytes are all zero.
		/// </summary>
		public static implicit operator Number(bool n) { return new Number(n); }
		public static implicit operator Number(bool? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		/// <summary>
		/// TryGet returns false with a default value only for a null-tagged Number; for any other
		/// kind it goes through the cast, so a kind mismatch still throws InvalidCastException
		/// instead of returning false.
		/// </summary>
		public bool TryGet(out bool n) {
			if (IsNull) { n = false; return false; }
			n = (bool)this;
			return true;
		}
		/// <summary>
		/// The nullable overloads return false together with null, so the result and HasValue
		/// agree.
		/// </summary>
		public bool TryGet(out bool? n) {
			if (IsNull) { n = null; return false; }
			n = (bool)this;
			return true;
		}
		public static implicit operator Number(byte n) { return new Number(n); }
		public static implicit operator Number(byte? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out byte n) {
			if (IsNull) { n = 0; return false; }
			n = (byte)this;
			return true;
		}
		public bool TryGet(out byte? n) {
			if (IsNull) { n = null; return false; }
			n = (byte)this;
			return true;
		}
		public static implicit operator Number(sbyte n) { return new Number(n); }
		public static implicit operator Number(sbyte? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out sbyte n) {
			if (IsNull) { n = 0; return false; }
			n = (sbyte)this;
			return true;
		}
		public bool TryGet(out sbyte? n) {
			if (IsNull) { n = null; return false; }
			n = (sbyte)this;
			return true;
		}
		public static implicit operator Number(short n) { return new Number(n); }
		public static implicit operator Number(short? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out short n) {
			if (IsNull) { n = 0; return false; }
			n = (short)this;
			return true;
		}
		public bool TryGet(out short? n) {
			if (IsNull) { n = null; return false; }
			n = (short)this;
			return true;
		}
		public static implicit operator Number(ushort n) { return new Number(n); }
		public static implicit operator Number(ushort? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out ushort n) {
			if (IsNull) { n = 0; return false; }
			n = (ushort)this;
			return true;
		}
		public bool TryGet(out ushort? n) {
			if (IsNull) { n = null; return false; }
			n = (ushort)this;
			return true;
		}
		public static implicit operator Number(int n) { return new Number(n); }
		public static implicit operator Number(int? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out int n) {
			if (IsNull) { n = 0; return false; }
			n = (int)this;
			return true;
		}
		public bool TryGet(out int? n) {
			if (IsNull) { n = null; return false; }
			n = (int)this;
			return true;
		}
		public static implicit operator Number(uint n) { return new Number(n); }
		public static implicit operator Number(uint? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out uint n) {
			if (IsNull) { n = 0; return false; }
			n = (uint)this;
			return true;
		}
		public bool TryGet(out uint? n) {
			if (IsNull) { n = null; return false; }
			n = (uint)this;
			return true;
		}
		public static implicit operator Number(long n) { return new Number(n); }
		public static implicit operator Number(long? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out long n) {
			if (IsNull) { n = 0; return false; }
			n = (long)this;
			return true;
		}
		public bool TryGet(out long? n) {
			if (IsNull) { n = null; return false; }
			n = (long)this;
			return true;
		}
		public static implicit operator Number(ulong n) { return new Number(n); }
		public static implicit operator Number(ulong? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out ulong n) {
			if (IsNull) { n = 0; return false; }
			n = (ulong)this;
			return true;
		}
		public bool TryGet(out ulong? n) {
			if (IsNull) { n = null; return false; }
			n = (ulong)this;
			return true;
		}
		public static implicit operator Number(float n) { return new Number(n); }
		public static implicit operator Number(float? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out float n) {
			if (IsNull) { n = 0; return false; }
			n = (float)this;
			return true;
		}
		public bool TryGet(out float? n) {
			if (IsNull) { n = null; return false; }
			n = (float)this;
			return true;
		}
		public static implicit operator Number(double n) { return new Number(n); }
		public static implicit operator Number(double? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out double n) {
			if (IsNull) { n = 0; return false; }
			n = (double)this;
			return true;
		}
		public bool TryGet(out double? n) {
			if (IsNull) { n = null; return false; }
			n = (double)this;
			return true;
		}
		/// <summary>
		/// The time types convert through constructors further down, which store ticks in the
		/// shared 8-byte slot.
		/// </summary>
		public static implicit operator Number(DateTime n) { return new Number(n); }
		public static implicit operator Number(DateTime? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out DateTime n) {
			if (IsNull) { n = default(DateTime); return false; }
			n = (DateTime)this;
			return true;
		}
		public bool TryGet(out DateTime? n) {
			if (IsNull) { n = null; return false; }
			n = (DateTime)this;
			return true;
		}
		public static implicit operator Number(DateTimeOffset n) { return new Number(n); }
		public static implicit operator Number(DateTimeOffset? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out DateTimeOffset n) {
			if (IsNull) { n = default(DateTimeOffset); return false; }
			n = (DateTimeOffset)this;
			return true;
		}
		public bool TryGet(out DateTimeOffset? n) {
			if (IsNull) { n = null; return false; }
			n = (DateTimeOffset)this;
			return true;
		}
		public static implicit operator Number(TimeSpan n) { return new Number(n); }
		public static implicit operator Number(TimeSpan? n) { return n.HasValue ? new Number(n.Value) : new Number(); }
		public bool TryGet(out TimeSpan n) {
			if (IsNull) { n = default(TimeSpan); return false; }
			n = (TimeSpan)this;
			return true;
		}
		public bool TryGet(out TimeSpan? n) {
			if (IsNull) { n = null; return false; }
			n = (TimeSpan)this;
			return true;
		}

		/// <summary>
		/// Each integer cast accepts any of the eight integer tags and reads the low bytes of the
		/// shared slot, truncating without an overflow check: a Number built from the int 300
		/// (0x12C) casts to byte 44 (0x2C) on a little-endian machine. Null, bool, float, double
		/// and time tags throw.
		/// </summary>
		public static explicit operator byte(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._byte;
				default:
					throw new InvalidCastException();
			}
		}
		/// <summary>
		/// The nullable integer casts add one case: a null tag gives null instead of an exception.
		/// </summary>
		public static explicit operator byte?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._byte;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator sbyte(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._sbyte;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator sbyte?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._sbyte;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator short(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._short;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator short?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._short;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator ushort(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._ushort;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator ushort?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._ushort;
				default:
					throw new InvalidCastException();
			}
		}
		/// <summary>
		/// Unlike the other integer casts, the int conversions are implicit, so a Number can be
		/// used where an int is expected without a cast, yet the conversion still throws
		/// InvalidCastException for a non-integer tag or, in this non-nullable form, a null tag.
		/// </summary>
		public static implicit operator int(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._int;
				default:
					throw new InvalidCastException();
			}
		}
		public static implicit operator int?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._int;
				default:
					throw new InvalidCastException();
			}
		}
		/// <summary>
		/// A negative value is read with its sign bits: a Number from the int -1 casts to uint
		/// 4294967295.
		/// </summary>
		public static explicit operator uint(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._uint;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator uint?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._uint;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator long(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._long;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator long?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._long;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator ulong(Number n) {
			switch (n._type) {
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._ulong;
				default:
					throw new InvalidCastException();
			}
		}
		public static explicit operator ulong?(Number n) {
			switch (n._type) {
				case NumberType._null:
					return null;
				case NumberType._byte:
				case NumberType._sbyte:
				case NumberType._short:
				case NumberType._ushort:
				case NumberType._int:
				case NumberType._uint:
				case NumberType._long:
				case NumberType._ulong:
					return n._ulong;
				default:
					throw new InvalidCastException();
			}
		}
		/// <summary>
		/// Floating-point values can be read only as float or double; a double narrows to float
		/// with rounding, and one beyond float's range becomes infinity. Integer tags throw even
		/// though the number itself would convert.
		/// </summary>
		public static explicit operator float(Number n) {
			switch (n._type) {
				case NumberType._float: return n._float;
				case NumberType._double: return (float)n._double;
				default: throw new InvalidCastException();
			}
		}
		public static explicit operator float?(Number n) {
			switch (n._type) {
				case NumberType._null: return null;
				case NumberType._float: return n._float;
				case NumberType._double: return (float)n._double;
				default: throw new InvalidCastException();
			}
		}
		/// <summary>
		/// A stored float widens to double exactly.
		/// </summary>
		public static explicit operator double(Number n) {
			switch (n._type) {
				case NumberType._float: return n._float;
				case NumberType._double: return n._double;
				default: throw new InvalidCastException();
			}
		}
		public static explicit operator double?(Number n) {
			switch (n._type) {
				case NumberType._null: return null;
				case NumberType._float: return n._float;
				case NumberType._double: return n._double;
				default: throw new InvalidCastException();
			}
		}
		/// <summary>
		/// bool is also implicit and accepts only a bool tag; unlike the nullable form, a null
		/// Number throws here.
		/// </summary>
		public static implicit operator bool(Number n) {
			if (n._type != NumberType._bool) throw new InvalidCastException();
			return n._bool;
		}
		public static implicit operator bool?(Number n) {
			if (n._type == NumberType._null) return null;
			if (n._type != NumberType._bool) throw new InvalidCastException();
			return n._bool;
		}
		/// <summary>
		/// Only the tick count is stored, so DateTime.Kind is not kept and the value read back has
		/// Kind Unspecified.
		/// </summary>
		public Number(DateTime b) {
			this = new Number();
			_long = b.Ticks;
			_type = NumberType._DateTime;
		}
		public static explicit operator DateTime(Number n) {
			if (n._type != NumberType._DateTime) throw new InvalidCastException();
			return new DateTime(n._long);
		}
		public static explicit operator DateTime?(Number n) {
			if (n._type == NumberType._null) return null;
			if (n._type != NumberType._DateTime) throw new InvalidCastException();
			return new DateTime(n._long);
		}
		/// <summary>
		/// Stores the clock-time ticks and the offset as minutes in the separate _offset field:
		/// +05:30 is saved as 330 and rebuilt with TimeSpan.FromMinutes(330). The short cast
		/// truncates the double TotalMinutes toward zero.
		/// </summary>
		public Number(DateTimeOffset b) {
			this = new Number();
			_long = b.Ticks;
			_offset = (short)b.Offset.TotalMinutes;
			_type = NumberType._DateTimeOffset;
		}
		public static explicit operator DateTimeOffset(Number n) {
			if (n._type != NumberType._DateTimeOffset) throw new InvalidCastException();
			return new DateTimeOffset(n._long, TimeSpan.FromMinutes(n._offset));
		}
		public static explicit operator DateTimeOffset?(Number n) {
			if (n._type == NumberType._null) return null;
			if (n._type != NumberType._DateTimeOffset) throw new InvalidCastException();
			return new DateTimeOffset(n._long, TimeSpan.FromMinutes(n._offset));
		}
		/// <summary>
		/// A TimeSpan round-trips exactly through its tick count, negative spans included.
		/// </summary>
		public Number(TimeSpan b) {
			this = new Number();
			_long = b.Ticks;
			_type = NumberType._TimeSpan;
		}
		public static explicit operator TimeSpan(Number n) {
			if (n._type != NumberType._TimeSpan) throw new InvalidCastException();
			return TimeSpan.FromTicks(n._long);
		}
		public static explicit operator TimeSpan?(Number n) {
			if (n._type == NumberType._null) return null;
			if (n._type != NumberType._TimeSpan) throw new InvalidCastException();
			return TimeSpan.FromTicks(n._long);
		}

		/// <summary>
		/// Formats through the matching cast and that type's own ToString, which uses the current
		/// culture; a null tag or any tag not listed gives an empty string.
		/// </summary>
		public override string ToString() {
			switch (_type) {
				case NumberType._bool: return ((bool)this).ToString();
				case NumberType._byte: return ((byte)this).ToString();
				case NumberType._sbyte: return ((sbyte)this).ToString();
				case NumberType._short: return ((short)this).ToString();
				case NumberType._ushort: return ((ushort)this).ToString();
				case NumberType._int: return ((int)this).ToString();
				case NumberType._uint: return ((uint)this).ToString();
				case NumberType._long: return ((long)this).ToString();
				case NumberType._ulong: return ((ulong)this).ToString();
				case NumberType._float: return ((float)this).ToString();
				case NumberType._double: return ((double)this).ToString();
				case NumberType._DateTime: return ((DateTime)this).ToString();
				case NumberType._DateTimeOffset: return ((DateTimeOffset)this).ToString();
				case NumberType._TimeSpan: return ((TimeSpan)this).ToString();
				default: return "";
			}
		}
		public NumberType Type { get { return _type; } }
		/// <summary>
		/// True only when the tag is NumberType._null, the one case in which the nullable
		/// conversions return null.
		/// </summary>
		public bool IsNull { get { return _type == NumberType._null; } }
	}
}
