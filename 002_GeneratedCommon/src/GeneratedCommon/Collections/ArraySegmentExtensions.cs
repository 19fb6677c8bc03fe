/*
 * Extension helpers over byte arrays and array segments for index reads, slicing, copying,
 * comparing and reading big-endian numbers. The segment and array overloads of SequenceEqual
 * compare lengths first, then pin both arrays and pass raw pointers to one unrolled comparer. The
 * Copy overloads check bounds and pass pointers to one unrolled copier. Both pointer routines step
 * through 64-byte blocks, then 8-byte words, then 4-byte words, then single bytes. The readers
 * decode network order through BinaryPrimitives and reinterpret the bits for the signed and
 * floating-point types.
 */
using System;
using System.Collections.Generic;

namespace GeneratedCommon.Collections
{
    public static partial class ArraySegmentExtensions
    {
        /// <summary>
        /// The index is relative to the segment's Offset and is not checked against Count, so only
        /// the underlying array's bounds are enforced; with Offset 10, index 3 reads Array[13].
        /// </summary>
        public static byte At(this ArraySegment<byte> array, int index)
        {
            return array.Array[array.Offset + index];
        }

        /// <summary>
        /// Lets a segment be split with tuple syntax, as in var (arr, off, n) = segment.
        /// </summary>
        public static void Deconstruct<T>(this ArraySegment<T> segment, out T[] array, out int offset, out int count)
        {
            array = segment.Array;
            offset = segment.Offset;
            count = segment.Count;
        }

        /// <summary>
        /// The offset is relative to the segment, so a segment starting at 10, sliced at 2 with
        /// count 5, covers underlying elements 12 through 16; the ArraySegment constructor checks
        /// that range against the whole array.
        /// </summary>
        public static ArraySegment<T> Slice<T>(this ArraySegment<T> segment, int offset, int count)
        {
            return new ArraySegment<T>(segment.Array, segment.Offset + offset, count);
        }

        /// <summary>
        /// Keeps everything after offset, so a segment of count 8 sliced at 3 has count 5.
        /// </summary>
        public static ArraySegment<T> Slice<T>(this ArraySegment<T> segment, int offset)
        {
            return new ArraySegment<T>(segment.Array, segment.Offset + offset, segment.Count - offset);
        }

        /// <summary>
        /// A segment with no array, such as default, gives null rather than an empty array; an
        /// empty segment gives a new zero-length array and skips Copy.
        /// </summary>
        public static byte[] ToArray(this ArraySegment<byte> segment)
        {
            if (segment.Array == null) return null;

            var buffer = new byte[segment.Count];
            if (buffer.Length != 0) Copy(segment.Array, segment.Offset, buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Compares element by element with the default equality comparer; because the counts are
        /// equal, both loop bounds run out together.
        /// </summary>
        public static bool SequenceEqual<T>(this ArraySegment<T> first, ArraySegment<T> second)
        {
            if (first.Count != second.Count) return false;

            var i = first.Offset;
            var ie = i + first.Count;
            var j = second.Offset;
            var je = j + second.Count;
            var xs = first.Array;
            var ys = second.Array;

            for (; i < ie && j < je; i++, j++)
            {
                if (!EqualityComparer<T>.Default.Equals(xs[i], ys[j])) return false;
            }

            return true;
        }

        /// <summary>
        /// Each byte overload compares lengths first, so the pointer routine is only given a length
        /// that both sides hold.
        /// </summary>
        public static bool SequenceEqual(this ArraySegment<byte> first, ArraySegment<byte> second)
        {
            if (first.Count != second.Count) return false;

            return SequenceEqual(first.Array, first.Offset, second.Array, second.Offset, first.Count);
        }

        public static bool SequenceEqual(this byte[] first, ArraySegment<byte> second)
        {
            if (first.Length != second.Count) return false;
            return SequenceEqual(first, 0, second.Array, second.Offset, first.Length);
        }

        public static bool SequenceEqual(this ArraySegment<byte> first, byte[] second)
        {
            if (first.Count != second.Length) return false;
            return SequenceEqual(first.Array, first.Offset, second, 0, second.Length);
        }

        public static bool SequenceEqual(this byte[] first, byte[] second)
        {
            if (first.Length != second.Length) return false;
            return SequenceEqual(first, 0, second, 0, first.Length);
        }

        /// <summary>
        /// Encodes the string as UTF-8 and compares it with the whole array.
        /// </summary>
        public static bool SequenceEqual(this byte[] utf8, string utf16)
        {
            return SequenceEqual(utf8, 0, utf8.Length, utf16);
        }

        /// <summary>
        /// Pins both arrays so the garbage collector cannot move them while raw pointers are in
        /// use; the offsets are not checked here, so callers must pass in-range values.
        /// </summary>
        public static unsafe bool SequenceEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int length)
        {
            fixed (byte* f = first)
            fixed (byte* s = second)
            {
                return SequenceEqual(f + firstOffset, s + secondOffset, length);
            }
        }

        /// <summary>
        /// Stops at the first mismatch. For length 77 it compares one 64-byte block of eight longs,
        /// one long, one int and one byte (77, 13, 5, 1).
        /// </summary>
        static unsafe bool SequenceEqual(byte* first, byte* second, int length)
        {
            // A negative length throws ArgumentException, and a length of zero returns true.
            if (length < 0) throw new ArgumentException();

            // The >= 4 and >= 8 guards skip loops that could not run anyway.
            if (length >= 4)
            {
                if (length >= 8)
                {
                    while (length >= 64)
                    {
                        if (*(long*)(first) == *(long*)(second) &&
                            *(long*)(first + 8) == *(long*)(second + 8) &&
                            *(long*)(first + 16) == *(long*)(second + 16) &&
                            *(long*)(first + 24) == *(long*)(second + 24) &&
                            *(long*)(first + 32) == *(long*)(second + 32) &&
                            *(long*)(first + 40) == *(long*)(second + 40) &&
                            *(long*)(first + 48) == *(long*)(second + 48) &&
                            *(long*)(first + 56) == *(long*)(second + 56))
                        {
                            length -= 64;
                            first += 64;
                            second += 64;
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    while (length >= 8)
                    {
                        if (*(long*)first == *(long*)second)
                        {
                            length -= 8;
                            first += 8;
                            second += 8;
                            continue;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                while (length >= 4)
                {
                    if (*(int*)(first) == *(int*)(second))
                    {
                        length -= 4;
                        first += 4;
                        second += 4;
                        continue;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            while (length > 0)
            {
                if (*(byte*)first != *(byte*)second) return false;
                length--;
                first++;
                second++;
            }

            return true;
        }

        /// <summary>
        /// Copies the whole source, so the destination must be at least as long.
        /// </summary>
        public static void Copy(this char[] source, char[] destination)
        {
            Copy(source, destination, source.Length);
        }

        /// <summary>
        /// Copies length chars as length * 2 bytes, because a char is two bytes.
        /// </summary>
        public static unsafe void Copy(char[] source, char[] destination, int length)
        {
            if (source.Length < length) throw new ArgumentException();
            if (destination.Length < length) throw new ArgumentException();

            fixed (char* s = &source[0])
            fixed (char* d = &destination[0])
            {
                CopyTo((byte*)s, (byte*)d, length * 2);
            }
        }

        public static void Copy(this byte[] source, byte[] destination)
        {
            Copy(source, 0, destination, 0, source.Length);
        }

        /// <summary>
        /// The bounds checks take the offsets into account, so a 10-byte source with offset 4
        /// allows at most 6 bytes.
        /// </summary>
        public static unsafe void Copy(this byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int length)
        {
            if (source.Length - sourceOffset < length) throw new ArgumentException();
            if (destination.Length - destinationOffset < length) throw new ArgumentException();

            fixed (byte* s = &source[0])
            fixed (byte* d = &destination[0])
            {
                CopyTo(s + sourceOffset, d + destinationOffset, length);
            }
        }

        /// <summary>
        /// For a raw source, only sourceLength is checked, so the pointer must address at least
        /// length readable bytes.
        /// </summary>
        public static unsafe void Copy(byte* source, int sourceLength, byte[] destination, int destinationOffset, int length)
        {
            if (sourceLength < length) throw new ArgumentException();
            if (destination.Length - destinationOffset < length) throw new ArgumentException();

            fixed (byte* d = &destination[0])
            {
                CopyTo(source, d + destinationOffset, length);
            }
        }

        /// <summary>
        /// Copies forward in the same block steps as the comparer; for length 13 it copies one
        /// long, one int and one byte.
        /// </summary>
        static unsafe void CopyTo(byte* s, byte* d, int length)
        {
            if (length >= 4)
            {
                if (length >= 8)
                {
                    while (length >= 64)
                    {
                        *(long*)(d) = *(long*)(s);
                        *(long*)(d + 8) = *(long*)(s + 8);
                        *(long*)(d + 16) = *(long*)(s + 16);
                        *(long*)(d + 24) = *(long*)(s + 24);
                        *(long*)(d + 32) = *(long*)(s + 32);
                        *(long*)(d + 40) = *(long*)(s + 40);
                        *(long*)(d + 48) = *(long*)(s + 48);
                        *(long*)(d + 56) = *(long*)(s + 56);

                        length -= 64;
                        s += 64;
                        d += 64;
                        continue;
                    }
                    while (length >= 8)
                    {
                        *(long*)(d) = *(long*)(s);

                        length -= 8;
                        s += 8;
                        d += 8;
                        continue;
                    }
                }
                while (length >= 4)
                {
                    *(int*)(d) = *(int*)(s);

                    length -= 4;
                    s += 4;
                    d += 4;
                    continue;
                }
            }

            while (length > 0)
            {
                *(byte*)d = *(byte*)s;
                length--;
                s++;
                d++;
            }
        }

        /// <summary>
        /// Compares length UTF-8 bytes from offset with the UTF-8 form of utf16.
        /// </summary>
        public static bool SequenceEqual(byte[] utf8, int offset, int length, string utf16)
        {
            // Encodes the whole string on every call, and returns false on a byte-count mismatch
            // before comparing any contents.
            var bytes = System.Text.Encoding.UTF8.GetBytes(utf16);
            if (bytes.Length != length) return false;
            return SequenceEqual(utf8, offset, bytes, 0, length);
        }

        /// <summary>
        /// The readers below take the bytes at offset in network (big-endian) order.
        /// </summary>
        public static ushort ReadUInt16(this byte[] array, int offset) => System.Buffers.Binary.BinaryPrimitives.ReadUInt16BigEndian(new ReadOnlySpan<byte>(array, offset, 2));
        /// <summary>
        /// The ReadOnlySpan constructor throws if offset plus the width goes past the end of the
        /// array; the bytes 00 00 01 02 read as 258.
        /// </summary>
        public static uint ReadUInt32(this byte[] array, int offset) => System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(new ReadOnlySpan<byte>(array, offset, 4));
        public static ulong ReadUInt64(this byte[] array, int offset) => System.Buffers.Binary.BinaryPrimitives.ReadUInt64BigEndian(new ReadOnlySpan<byte>(array, offset, 8));
        /// <summary>
        /// The signed readers reinterpret the unsigned bits, so FF FF reads as -1.
        /// </summary>
        public static short ReadInt16(this byte[] array, int offset) => (short)ReadUInt16(array, offset);
        public static int ReadInt32(this byte[] array, int offset) => (int)ReadUInt32(array, offset);
        public static long ReadInt64(this byte[] array, int offset) => (long)ReadUInt64(array, offset);
        /// <summary>
        /// Floating-point values are read as a raw IEEE 754 bit pattern stored in big-endian order.
        /// </summary>
        public static float ReadSingle(this byte[] array, int offset) => BitConverter.Int32BitsToSingle(ReadInt32(array, offset));
        public static double ReadDouble(this byte[] array, int offset) => BitConverter.Int64BitsToDouble(ReadInt64(array, offset));
    }
}
