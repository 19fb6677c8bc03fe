/*
 * Reads bytes, strings and fixed-size integer and floating-point values in sequence from a byte
 * array. Each read checks that enough bytes remain before Last, the exclusive end, then advances
 * Offset past what it consumed; input that is too short throws FormatException and leaves the
 * position where it was. As a struct, each copy keeps its own position, so reading from a copy
 * does not advance the original.
 */
using System;
using System.Linq;
using System.Text;
using GeneratedCommon.Collections;
namespace GeneratedCommon.Serialization {
	public struct ReadBuffer {
		byte[] Array;
		int Offset;
		int Last;

		public bool IsEmpty { get { return Offset == Last; } }

		/// <summary>
		/// Turns the segment's count into an exclusive end: offset 10 with count 5 reads bytes 10
		/// to 14, with Last set to 15.
		/// </summary>
		public ReadBuffer(ArraySegment<byte> a)
			: this(a.Array, a.Offset, a.Offset + a.Count) {
		}
		public ReadBuffer(byte[] array, int offset, int last) {
			this.Array = array;
			this.Offset = offset;
			this.Last = last;
		}
		public byte ReadByte() {
			if (Last == Offset) throw new FormatException();
			var ret = Array[Offset];
			Offset++;
			return ret;
		}
		/// <summary>
		/// length counts bytes, not characters; the encoding decodes exactly that many bytes, and a
		/// negative length throws.
		/// </summary>
		public string ReadString(Encoding enc, int length) {
			if (length < 0 || Last - Offset < length) throw new FormatException();
			var ret = enc.GetString(Array, Offset, length);
			Offset += length;
			return ret;
		}
		/// <summary>
		/// The result is a newly allocated array, so it is separate from the buffer being read.
		/// </summary>
		public byte[] ReadBytes(int length) {
			if (length < 0 || Last - Offset < length) throw new FormatException();
			var ret = new byte[length];
			this.Array.Copy(Offset, ret, 0, length);
			Offset += length;
			return ret;
		}
		public ushort ReadUInt16() {
			if (Last < Offset + 2) throw new FormatException();
			var ret = Array.ReadUInt16(Offset);
			Offset += 2;
			return ret;
		}
		public uint ReadUInt32() {
			if (Last < Offset + 4) throw new FormatException();
			var ret = Array.ReadUInt32(Offset);
			Offset += 4;
			return ret;
		}
		public ulong ReadUInt64() {
			if (Last < Offset + 8) throw new FormatException();
			var ret = Array.ReadUInt64(Offset);
			Offset += 8;
			return ret;
		}
		public short ReadInt16() {
			if (Last < Offset + 2) throw new FormatException();
			var ret = Array.ReadInt16(Offset);
			Offset += 2;
			return ret;
		}
		public int ReadInt32() {
			if (Last < Offset + 4) throw new FormatException();
			var ret = Array.ReadInt32(Offset);
			Offset += 4;
			return ret;
		}
		public long ReadInt64() {
			if (Last < Offset + 8) throw new FormatException();
			var ret = Array.ReadInt64(Offset);
			Offset += 8;
			return ret;
		}
		public float ReadSingle() {
			if (Last < Offset + 4) throw new FormatException();
			var ret = Array.ReadSingle(Offset);
			Offset += 4;
			return ret;
		}
		public double ReadDouble() {
			if (Last < Offset + 8) throw new FormatException();
			var ret = Array.ReadDouble(Offset);
			Offset += 8;
			return ret;
		}
	}
}
