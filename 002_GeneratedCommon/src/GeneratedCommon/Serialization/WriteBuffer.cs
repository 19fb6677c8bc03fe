/*
 * Append-only byte buffer over ResizableArray that writes raw bytes, encoded strings and numbers,
 * with Full exposing what has been written so far. Numeric values are copied from their in-memory
 * representation, so byte order is the machine's native one.
 */
using System;
using GeneratedCommon.Collections;

namespace GeneratedCommon.Serialization
{
	public unsafe struct WriteBuffer
	{
		private ResizableArray _buffer;

		public WriteBuffer(int capacity)
		{
			_buffer = new ResizableArray(capacity);
		}

		public ArraySegment<byte> Full
		{
			get { return _buffer.Full; }
		}

		public void Write(byte[] bytes)
		{
			_buffer.AddAll(bytes);
		}

		public void Write(string value, System.Text.Encoding encoding)
		{
			// The whole string is encoded to a temporary array before being appended.
			_buffer.AddAll(encoding.GetBytes(value));
		}

		public void Write(byte * p, int length)
		{
			_buffer.AddAll(p, length);
		}

		public void Write(byte value)
		{
			_buffer.Add(value);
		}

		public void Write(ushort value)
		{
			// Appends the two bytes of the parameter's local copy; e.g. 0x1234 on a little-endian
			// machine writes 0x34 then 0x12.
			_buffer.AddAll((byte*)&value, 2);
		}

		public void Write(short value)
		{
			_buffer.AddAll((byte*)&value, 2);
		}

		public void Write(uint value)
		{
			_buffer.AddAll((byte*)&value, 4);
		}

		public void Write(int value)
		{
			_buffer.AddAll((byte*)&value, 4);
		}

		public void Write(ulong value)
		{
			_buffer.AddAll((byte*)&value, 8);
		}

		public void Write(long value)
		{
			_buffer.AddAll((byte*)&value, 8);
		}

		public void Write(float value)
		{
			// Floats and doubles are written as their raw IEEE 754 bits, not as text.
			_buffer.AddAll((byte*)&value, 4);
		}

		public void Write(double value)
		{
			_buffer.AddAll((byte*)&value, 8);
		}
	}
}
