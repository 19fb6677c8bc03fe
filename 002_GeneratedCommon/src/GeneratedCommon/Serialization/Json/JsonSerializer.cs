/*
 * Writes objects as compact JSON into one growing byte buffer, read back through Full. Serialize
 * dispatches on the runtime type: primitives are written directly, and other types go through
 * TypeRepository as enums, lists, aliases or records. Record fields recurse into Serialize, or
 * into SerializeNumber when the accessor can return Number values. A new instance starts with an
 * empty buffer, and each call appends to what earlier calls wrote.
 */
using System;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Collections;
using System.Collections;
using System.Text;
using System.Collections.Generic;

namespace GeneratedCommon.Serialization.Json {
    partial class JsonSerializer : ISerializer {
        /// <summary>
        /// Every write, including nested values, appends here; nothing is ever cleared.
        /// </summary>
        WriteBuffer _buffer;

        public JsonSerializer() {
            _buffer = new WriteBuffer(512);
        }

        public void Dispose() {
        }

        /// <summary>
        /// The bytes written so far, as the buffer exposes them.
        /// </summary>
        public System.ArraySegment<byte> Full { get { return _buffer.Full; } }

        /// <summary>
        /// Writes a Number as a bare literal, except DateTime kinds, which are quoted text. A Type
        /// not listed in the switch writes nothing.
        /// </summary>
        public void SerializeNumber(Number value) {
            switch(value.Type) {
            case NumberType._null:
                _buffer.Write(nullBytes);
                break;
            case NumberType._byte:
            case NumberType._sbyte:
            case NumberType._short:
            case NumberType._ushort:
            case NumberType._int:
            case NumberType._uint:
            case NumberType._long:
            case NumberType._ulong:
                WriteInt(value.Long);
                break;
            case NumberType._double:
                WriteFloat((double)value);
                break;
            case NumberType._float:
                WriteFloat((float)value);
                break;
            case NumberType._bool:
                _buffer.Write((bool)value ? trueBytes : falseBytes);
                break;
            case NumberType._TimeSpan:
                WriteInt(value.Long);
                break;
            case NumberType._DateTime:
                _buffer.Write((byte)'"');
                Write((DateTime)value);
                _buffer.Write((byte)'"');
                break;
            case NumberType._DateTimeOffset:
                _buffer.Write((byte)'"');
                Write((DateTimeOffset)value);
                _buffer.Write((byte)'"');
                break;
            }
            
        }

        /// <summary>
        /// The explicit cases cover primitives, strings and time values. TimeSpan becomes its tick
        /// count, and DateTime becomes a quoted "yyyy/MM/dd HH:mm:ss" with no fraction.
        /// </summary>
        public void Serialize(object value) {
            switch(value) {
            case null:
                _buffer.Write(nullBytes);
                break;
            case int i:
                WriteInt(i);
                break;
            case double d:
                WriteFloat(d);
                break;
            case long l:
                WriteInt(l);
                break;
            case byte b:
                WriteInt(b);
                break;
            case bool b:
                _buffer.Write((bool)value ? trueBytes : falseBytes);
                break;
            case string s:
                _buffer.Write((byte)'"');
                WriteEscapedString(s);
                _buffer.Write((byte)'"');
                break;
            case System.TimeSpan ts:
                WriteInt(ts.Ticks);
                break;
            case System.DateTime d:
                _buffer.Write((byte)'"');
                Write(d);
                _buffer.Write((byte)'"');
                break;
            case System.DateTimeOffset d:
                _buffer.Write((byte)'"');
                Write(d);
                _buffer.Write((byte)'"');
                break;
            case float f:
                WriteFloat(f);
                break;
            case uint i:
                WriteInt(i);
                break;
            case ulong l:
                WriteInt(l);
                break;
            case short s:
                WriteInt(s);
                break;
            case ushort s:
                WriteInt(s);
                break;
            case sbyte s:
                WriteInt(s);
                break;
            default:
                var type = value.GetType();
                var info = TypeRepository.Get(type);
                // An empty type returns without writing any bytes.
                if(info.IsEmptyType()) return;
                if (info.IsEnum()) {
                    WriteInt(System.Convert.ToInt64(value));
                } else if (info.IsArray()) {
                    // Despite its name, this flag is true once an element has been written, so a
                    // comma goes before every element except the first: [1,2,3].
                    var first = false;
                    var list = (IList)value;
                    _buffer.Write((byte)'[');
                    foreach(var i in list) {
                        if(first) _buffer.Write((byte)',');
                        else first = true;
                        Serialize(i);
                    }
                    _buffer.Write((byte)']');
                } else if (value is ITypeAlias alias) {
                    Serialize(alias.Value);
                } else {
                    var first = false;
                    _buffer.Write((byte)'{');
                    // A child type puts "discriminator":N first and sets the flag, so the first
                    // field then needs a leading comma.
                    if (info.IsChild) {
                        _buffer.Write(quotedDiscriminatorBytes);
                        WriteInt(info.Discriminator.Value);
                        first = true;
                    }
                    var accessor = info.GetAccessor(value);
                    
                    // Any type that reaches this branch must have ComplexTypeInfo, or the cast
                    // throws InvalidCastException.
                    var cInfo = (ComplexTypeInfo)info;
                    foreach(var f in cInfo.Fields) {
                        var a = (accessor as IRecordNumberAccessor);
                        // A number field is read as a Number through IRecordNumberAccessor when
                        // the accessor implements it; otherwise it is read as an object through
                        // Get.
                        if(f.IsNumber && a != null) {
                            var n = a.GetNumber(f.Index);
                            // Null fields are left out entirely, keys included. A child with
                            // discriminator 3, a=1, b=null and c="x" gives
                            // {"discriminator":3,"a":1,"c":"x"}.
                            if(n.IsNull) {
                                continue;
                            } else {
                                if(first) _buffer.Write((byte)',');
                                else first = true;
                                WriteKey(f);
                                SerializeNumber(n);
                            }
                        } else {
                            var v = accessor.Get(f.Index);
                            if(v == null) {
                                continue;
                            } else {
                                if(first) _buffer.Write((byte)',');
                                else first = true;
                                WriteKey(f);
                                Serialize(v);
                            }
                        }
                    }
                    _buffer.Write((byte)'}');
                }

                break;
            }
        }

        /// <summary>
        /// The key is written raw, with no escaping, so field keys must not contain quotes,
        /// backslashes or control characters.
        /// </summary>
        private void WriteKey(RecordFieldInfo f) {
            _buffer.Write((byte)'"');
            WriteRawString(f.Key);
            _buffer.Write((byte)'"');
            _buffer.Write((byte)':');
        }

        private void Write(TimeSpan t) {
            WriteInt(t.Ticks);
        }
        private void Write(DateTimeOffset d) {
            // The value is converted by ToJSTDateTime and then uses the same DateTime layout.
            Write(d.ToJSTDateTime());
        }
        private void Write(DateTime d) {
            // Each part has a fixed width with zero padding, so 2024-3-5 9:07:00 comes out as
            // 2024/03/05 09:07:00.
            WriteInt(d.Year, 4);
            _buffer.Write((byte)'/');
            WriteInt(d.Month, 2);
            _buffer.Write((byte)'/');
            WriteInt(d.Day, 2);
            _buffer.Write((byte)' ');
            WriteInt(d.Hour, 2);
            _buffer.Write((byte)':');
            WriteInt(d.Minute, 2);
            _buffer.Write((byte)':');
            WriteInt(d.Second, 2);
        }

        private void WriteInt(long value) {
            if(value < 0) {
                _buffer.Write((byte)'-');
                // Negating long.MinValue wraps back to itself in unchecked arithmetic, and the
                // ulong cast then gives 9223372036854775808, the correct magnitude.
                value = -value;
            }
            WriteInt((ulong)value);
        }
        private void WriteInt(ulong value) {
            var tmp = value;
            var len = 1;
            while((tmp /= 10) > 0) len++;
            WriteInt(value, len);
        }
        private void WriteInt(long value, int len) {
            if(value < 0) {
                _buffer.Write((byte)'-');
                value = -value;
            }
            WriteInt((ulong)value, len);
        }
        
        private void WriteRawString(string s) {
            _buffer.Write(s, Encoding.UTF8);
        }

        /// <summary>
        /// Writes exactly len digits, with leading zeros: (5, 2) gives 05.
        /// </summary>
        private void WriteInt(ulong value, int len) {
            // For each position i, the loop divides by ten i times and keeps the last digit. (123,
            // 4) gives 0, 1, 2, 3, so the output is "0123". Digits above len are dropped.
            for(var i = len - 1; i >= 0; i--) {
                var digit = value;
                for(var j = 0; j < i; j++) digit /= 10;
                _buffer.Write((byte)('0' + (int)(digit % 10)));
            }
        }

        /// <summary>
        /// Shortest text that reads back as the same value, in the invariant culture.
        /// </summary>
        private void WriteFloat(double value) {
            WriteRawString(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }
        private void WriteFloat(float value) {
            WriteRawString(value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The characters in ESCAPE_NEEDED get a backslash escape and other control characters a
        /// \u escape; the rest goes out as UTF-8.
        /// </summary>
        private void WriteEscapedString(string s) {
            var sb = new StringBuilder(s.Length);
            foreach(var c in s) {
                // Only chars below 0x80 are checked, because the byte cast would otherwise fold
                // higher chars into ASCII: U+0122 would become 0x22, a quote. Quote, backslash and
                // slash keep their own character after the backslash.
                if(c < 0x80 && ESCAPE_NEEDED.Contains((byte)c)) {
                    sb.Append('\\');
                    sb.Append(c == '\r' ? 'r' : c == '\n' ? 'n' : c == '\t' ? 't' : c);
                } else if(c < 0x20) {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                } else {
                    // Non-ASCII chars pass through, and surrogate pairs stay adjacent, so
                    // WriteRawString encodes them as valid UTF-8.
                    sb.Append(c);
                }
            }
            WriteRawString(sb.ToString());
        }

        static readonly byte[] nullBytes = { (byte)'n', (byte)'u', (byte)'l', (byte)'l' };
        static readonly byte[] trueBytes = { (byte)'t', (byte)'r', (byte)'u', (byte)'e', };
        static readonly byte[] falseBytes = { (byte)'f', (byte)'a', (byte)'l', (byte)'s', (byte)'e', };
        static readonly byte[] quotedDiscriminatorBytes = { (byte)'"', (byte)'d', (byte)'i', (byte)'s', (byte)'c', (byte)'r', (byte)'i', (byte)'m', (byte)'i', (byte)'n', (byte)'a', (byte)'t', (byte)'o', (byte)'r', (byte)'"', (byte)':', };
        
        const byte DoubleQuote = (byte)'"';

        /// <summary>
        /// Holds the six ASCII characters that get a short backslash escape in WriteEscapedString.
        /// </summary>
        static readonly CompactSet<byte, ByteComparer> ESCAPE_NEEDED = new CompactSet<byte, ByteComparer>("\"\\/\r\n\t".Select(c => (byte)c));
    }
}
