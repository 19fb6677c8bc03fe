/*
 * Parses UTF-8 JSON bytes from an array segment into objects described by TypeRepository metadata,
 * reading with a single cursor over the input. Deserialize dispatches on the target type and
 * recurses for array elements, object fields, and nullable or alias wrappers. DeserializeNumber
 * does the same for number fields written through IRecordNumberAccessor. A base type is resolved
 * to a concrete one by scanning ahead for a discriminator key, and fields the type does not know
 * are skipped by EatObject. Stacks of begin positions and field names feed the diagnostics
 * attached to each JsonDeserializerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Collections;
using GeneratedCommon.Reflection;
using GeneratedCommon.Text;

namespace GeneratedCommon.Serialization.Json
{
	internal class JsonDeserializer : IDeserializer
	{
		/// <summary>
		/// Backing array of the input segment; _current and _last index into this whole array, with
		/// _last exclusive.
		/// </summary>
		private readonly byte[] _array;
		private int _current;
		private readonly int _last;

		/// <summary>
		/// Key bytes without the leading 'd'; PrefetchDiscriminator checks the quote and the 'd' or
		/// 'D' before a match separately, so both capitalisations of the first letter match.
		/// </summary>
		private static readonly byte[] bytesIscriminator = new byte[] { (byte)'i', (byte)'s', (byte)'c', (byte)'r', (byte)'i', (byte)'m', (byte)'i', (byte)'n', (byte)'a', (byte)'t', (byte)'o', (byte)'r' };

		/// <summary>
		/// One entry per Deserialize call, pushed by BeginDiag; EndDiag pops it only when building
		/// diagnostics for an exception.
		/// </summary>
		private Stack<int> _beginPosition = new Stack<int>();
		/// <summary>
		/// Path of field names being read, pushed and popped around each field so diagnostics can
		/// report where parsing failed.
		/// </summary>
		private readonly Stack<string> _nameStack = new Stack<string>();
		/// <summary>
		/// Reused character buffer for ParseString, reset at the start of each call.
		/// </summary>
		private WordBuffer _word;

		/// <summary>
		/// Bytes that end a bare word such as a number, true, false or null: whitespace, brackets,
		/// comma, colon and quote.
		/// </summary>
		private static readonly CompactSet<byte, ByteComparer> WORD_BREAK = new CompactSet<byte, ByteComparer>(" \t\n\r{}[],:\"".Select(c=>(byte)c));

		private void BeginDiag()
		{
			_beginPosition.Push(_current);
		}

		private JsonDiagnostics EndDiag()
		{
			// Pairs the position saved by the latest BeginDiag with the current cursor and the
			// name path.
			return new JsonDiagnostics(_array, _beginPosition.Pop(), _current, _nameStack); 
		}

		private void PushName(string name)
		{
			_nameStack.Push(name);
		}

		private void PopName()
		{
			_nameStack.Pop();
		}

		public JsonDeserializer(ArraySegment<byte> data)
		{
			// Offsets stay absolute in the backing array, so a segment starting at 10 with count 5
			// reads bytes 10 to 14.
			this._array = data.Array;
			this._current = data.Offset;
			this._last = data.Offset + data.Count;
		}

		public void Dispose()
		{
		}

		public object Deserialize(Type t)
		{
			// A null token makes the private overload read the first token itself.
			return Deserialize(t, null);
		}

		/// <summary>
		/// Mirrors Deserialize for types a number field can hold, returning a Number instead of a
		/// boxed object; booleans and dates become Numbers through that type's conversions. It
		/// pushes no begin position, so its exceptions use the one pushed by the enclosing
		/// Deserialize call.
		/// </summary>
		private Number DeserializeNumber(Type t, JsonToken? nextToken = null)
		{
			RecordTypeInfo info;

			// Passing the token in matters because NextToken consumes true, false and null when it
			// recognises them; reading again would move past the value.
			nextToken = nextToken ?? NextToken;
			if (t.IsPrimitive || t == typeof(TimeSpan))
			{
				switch (nextToken)
				{
					case JsonToken.NONE:
					case JsonToken.NULL:
						// A missing or null value gives the default Number.
						return default(Number);
					case JsonToken.TRUE:
						if (t != typeof(bool))
							throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
						return true;
					case JsonToken.FALSE:
						if (t != typeof(bool))
							throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
						return false;
					case JsonToken.NUMBER:
						// NextToken only peeked the first digit or sign; NextWord now consumes the
						// whole number up to a word break.
						var word = NextWord;
						if (t == typeof(int))
						{
							return (int)word.GetInt();
						}
						if (t == typeof(double))
						{
							return (double)word.GetFloat();
						}
						if (t == typeof(long))
						{
							return (long)word.GetInt();
						}
						if (t == typeof(byte))
						{
							return (byte)word.GetInt();
						}
						if (t == typeof(short))
						{
							return (short)word.GetInt();
						}
						if (t == typeof(float))
						{
							return (float)word.GetFloat();
						}
						if (t == typeof(uint))
						{
							return (uint)word.GetInt();
						}
						if (t == typeof(ulong))
						{
							return (ulong)word.GetInt();
						}
						if (t == typeof(sbyte))
						{
							return (sbyte)word.GetInt();
						}
						if (t == typeof(ushort))
						{
							return (ushort)word.GetInt();
						}
						if (t == typeof(TimeSpan))
						{
							// The number is a tick count, so 10000000 gives one second.
							return (TimeSpan)TimeSpan.FromTicks(word.GetInt());
						}
						throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
					default:
						throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				}
			}
			if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
			{
				if (nextToken != JsonToken.STRING)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				var text = ParseEscapedString();
				var dateParseResult = text.DateTimeParse();
				return (Number)dateParseResult;
			}
			else
			if (t.IsNullable())
			{
				// The token is handed on so the underlying type reads the same value.
				return nextToken == JsonToken.NULL || nextToken == JsonToken.NONE 
					? default(Number) 
					: DeserializeNumber(t.GetGenericArguments()[0], nextToken);
			}
			else if (t.IsEnum)
			{
				if (nextToken != JsonToken.NUMBER)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				// Enum values are read as long numbers.
				return DeserializeNumber(typeof(long), nextToken);
			}

			// Types whose metadata reports them empty yield the default Number.
			info = TypeRepository.Get(t);
			if (info.IsEmptyType())
				return default(Number);

			if (t.IsAlias())
			{
				Type origin = t.GetAliasOrigin();
				return DeserializeNumber(origin, nextToken);
			}
			throw new JsonDeserializerException(nextToken.ToString(), EndDiag()); 
		}

		/// <summary>
		/// Pushes a begin position for diagnostics, then dispatches on t in order: primitives and
		/// TimeSpan, dates, strings, nullables, enums, then metadata-driven arrays, aliases, base
		/// types and records.
		/// </summary>
		private object Deserialize(Type t, JsonToken? nextToken)
		{
			BeginDiag();

			RecordTypeInfo info;
			object item;
			IRecordAccessor accessor;

			nextToken = nextToken ?? NextToken;
			if (t.IsPrimitive || t == typeof(TimeSpan))
			{
				switch (nextToken)
				{
					case JsonToken.NONE:
					case JsonToken.NULL:
						return null;
					case JsonToken.TRUE:
						if (t != typeof(bool))
							throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
						return true;
					case JsonToken.FALSE:
						if (t != typeof(bool))
							throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
						return false;
					case JsonToken.NUMBER:
						var word = NextWord;
						if (t == typeof(int))
						{
							return (object)(int)word.GetInt();
						}
						if (t == typeof(double))
						{
							return (object)word.GetFloat();
						}
						if (t == typeof(long))
						{
							return (object)word.GetInt();
						}
						if (t == typeof(byte))
						{
							return (object)(byte)word.GetInt();
						}
						if (t == typeof(short))
						{
							return (object)(short)word.GetInt();
						}
						if (t == typeof(float))
						{
							return (object)(float)word.GetFloat();
						}
						if (t == typeof(uint))
						{
							return (object)(uint)word.GetInt();
						}
						if (t == typeof(ulong))
						{
							return (object)(ulong)word.GetInt();
						}
						if (t == typeof(sbyte))
						{
							return (object)(sbyte)word.GetInt();
						}
						if (t == typeof(ushort))
						{
							return (object)(ushort)word.GetInt();
						}
						if (t == typeof(TimeSpan))
						{
							return TimeSpan.FromTicks(word.GetInt());
						}
						throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
					default:
						throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				}
			}
			if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
			{
				if (nextToken != JsonToken.STRING)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				var text = ParseEscapedString();
				var dateParseResult = text.DateTimeParse();
				// Date strings are read raw, with escapes not decoded, and parsed by
				// DateTimeParse.
				return dateParseResult;
			}
			else if (t == typeof(string))
			{
				if (nextToken == JsonToken.NULL || nextToken == JsonToken.NONE)
					return null;
				if (nextToken != JsonToken.STRING)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				// ParseString decodes escapes and multibyte UTF-8, unlike the raw reading used for
				// dates and keys.
				return ParseString();
			}
			else
			if (t.IsNullable())
			{
				// Handing on the token keeps a value already consumed by NextToken, such as true,
				// available to the underlying type.
				return nextToken == JsonToken.NULL || nextToken == JsonToken.NONE 
					? null
					: Deserialize(t.GetGenericArguments()[0], nextToken);
			}
			else if (t.IsEnum)
			{
				if (nextToken != JsonToken.NUMBER)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				// Example: the number 2 gives the enum value 2, whether or not a member is named
				// for it.
				var nextWord = NextWord;
				var val = (int)nextWord.GetInt();
				return Enum.ToObject(t, val);
			}

			info = TypeRepository.Get(t);
			if (info.IsEmptyType())
				return null;

			if (info.IsArray())
			{
				if (nextToken == JsonToken.NULL || nextToken == JsonToken.NONE)
					return null;
				if (nextToken != JsonToken.SQUARED_OPEN)
					throw new JsonDeserializerException(nextToken.ToString(), EndDiag());
				// NextToken only peeked the '[', so it is consumed here.
				Skip();
				var list = new List<object>();
				Type elementType = ((ArrayTypeInfo)info).ElementType.Type;
				for (;;)
				{
					JsonToken token;

					// Commas, closing brackets and the words true, false and null are consumed by
					// NextToken itself, so those branches need no further reading; other tokens
					// are left for the recursive call to read.
					token = NextToken;
					if (token == JsonToken.NONE)
						throw new JsonDeserializerException(token.ToString(), EndDiag());
					else
					if (token == JsonToken.NULL)
						list.Add(null);
					else
					if (token == JsonToken.TRUE)
						list.Add(true);
					else
					if (token == JsonToken.FALSE)
						list.Add(false);
					else
					if (token == JsonToken.COMMA)
						continue;
					else
					if (token == JsonToken.SQUARED_CLOSE)
						break;
					else
					{
						var value = Deserialize(elementType);
						list.Add(value);
					}
				}
				// Elements are gathered untyped first, since the count is unknown until ']', then
				// copied into an array created by the metadata; e.g. [1,2,3] gives a three-element
				// array.
				item = info.GetArray(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					((Array)item).SetValue(list[i], i);
				}
				return item;
			}
			if (t.IsAlias())
			{
				Type origin = t.GetAliasOrigin();
				// The origin type's value is read and then wrapped by the alias metadata.
				var value = Deserialize(origin);
				AliasTypeInfo alias = (AliasTypeInfo)info;
				return alias.GetAlias(value);
			}
			if (info.IsBase)
			{
				// The discriminator is found by scanning ahead without moving the cursor, so the
				// object is still read from its opening brace afterwards.
				int? discriminator = PrefetchDiscriminator();
				if (!discriminator.HasValue)
				{
					// With no discriminator the whole object is skipped and the result is null.
					if (nextToken == JsonToken.CURLY_OPEN)
						EatObject();
					return null;
				}
				// Replaces the base metadata with the concrete type's, which then supplies the
				// instance and fields.
				info = info.GetType(discriminator.Value);
			}
			item = info.GetInstance();
			accessor = info.GetAccessor(item);

			if (nextToken == JsonToken.NULL || nextToken == JsonToken.NONE)
				return null;
			if (nextToken != JsonToken.CURLY_OPEN)
				throw new JsonDeserializerException(nextToken.ToString(), EndDiag()); 
			// Consumes the '{' that NextToken only peeked.
			Skip();
			for (;;)
			{
				JsonToken token;
				token = NextToken;
				// Input ending inside an object gives null rather than an exception.
				if (token == JsonToken.NONE)
					return null;
				else
					if (token == JsonToken.COMMA)
						continue;
				else
					if (token == JsonToken.CURLY_CLOSE)
						break;
				else
				{
					// Keys are taken as raw bytes between quotes, with escapes not decoded, and
					// matched against field metadata by those bytes.
					var name = ParseEscapedString();
					if (name.Length == 0)
						throw new JsonDeserializerException(token.ToString(), EndDiag()); 
					// NextToken does not consume a colon, hence the Skip after it.
					if (NextToken != JsonToken.COLON)
						throw new JsonDeserializerException(NextToken.ToString(), EndDiag()); 
					Skip();
					var complexInfo = (ComplexTypeInfo)info;
					// The name stays pushed while the value is read, so errors inside it report
					// this field.
					PushName(name.ToString());
					RecordFieldInfo recordInfo = complexInfo.GetField(name.Buffer);
					// A field the type does not know is skipped whole.
					if(recordInfo.Key == null)
					{
						EatObject();
					}
					else
					{
						IRecordNumberAccessor numberAccessor;
						// Number fields go through IRecordNumberAccessor when the accessor
						// supports it, so the value travels as a Number; otherwise the general
						// path sets the boxed value.
						if(recordInfo.IsNumber &&
						   (numberAccessor = accessor as IRecordNumberAccessor) != null)
						{
							Type desiredType = recordInfo.Type.Type;
							Number number = DeserializeNumber(desiredType);
							numberAccessor.SetNumber(recordInfo.Index, number);
						}
						else
						{
							object value = Deserialize(recordInfo.Type.Type);
							accessor.Set(recordInfo.Index, value);
						}
					}
					PopName();
				}
			}
			return item;

		}

		/// <summary>
		/// Skips one complete JSON value by counting bracket depth; a scalar leaves count at zero
		/// and ends after one token. At end of input with open brackets it stops.
		/// </summary>
		private void EatObject()
		{
			int count = 0;
			do
			{
				var token = NextToken;
				switch (token)
				{
					case JsonToken.NONE:
						return;
					// Opening brackets are only peeked by NextToken, while closing ones and commas
					// are already consumed by it.
					case JsonToken.CURLY_OPEN:
					case JsonToken.SQUARED_OPEN:
						Skip();
						count++;
						break;

					case JsonToken.CURLY_CLOSE:
					case JsonToken.SQUARED_CLOSE:
						count--;
						break;

					// Colons are only peeked by NextToken, so they are skipped here.
					case JsonToken.COLON:
						Skip();
						break;
					case JsonToken.COMMA:
						break;
					// ParseString consumes through the closing quote, so brackets inside a string
					// do not change the depth.
					case JsonToken.STRING:
						ParseString();
						break;
					case JsonToken.NUMBER:
					case JsonToken.TRUE:
					case JsonToken.FALSE:
					case JsonToken.NULL:
						// True, false and null were already consumed by NextToken, so EatWord
						// finds nothing more; for numbers it consumes the digits.
						EatWord();
						break;
				}
			}
			while (count > 0);
		}

		/// <summary>
		/// Skips JSON whitespace and any UTF-8 byte order mark (EF BB BF) found where whitespace
		/// may appear.
		/// </summary>
		private void EatWhitespace() 
		{
			for (;;)
			{
				var potentialChar = TryPeek();
				if (potentialChar == null) return;
				var c = potentialChar.Value;
				switch (c)
				{
					case (byte)'\t':
					case (byte)'\n':
					case (byte)'\r':
					case (byte)' ':
						Skip();
						continue;
					case 0xEF:
						// Fewer than three bytes left cannot hold the mark, so the 0xEF is left
						// for the caller.
						if (_last - _current < 3)
							return;
						uint a = _array[_current + 1];
						uint b = _array[_current + 2];
						if (a == 0xBB && b == 0xBF)
						{
							_current += 3;
							continue;
						}
						return;
					default:
						return;
				}
			}
		}

		/// <summary>
		/// Reads from just after the opening quote to the next quote not directly preceded by a
		/// backslash, returning the bytes between without decoding escapes; e.g. "a\"b" yields the
		/// four bytes a\"b. At end of input it returns everything read so far.
		/// </summary>
		private Utf8String ParseEscapedString()
		{
			Skip();
			int start = _current;
			byte last = 0;
			for (;;)
			{
				if (IsEof)
					return new Utf8String(_array, start, _current - start);
				var c = Read();
				if (c == (byte)'\"' && last != '\\')
					break;
				last = c;
			}
			// The -1 drops the closing quote, which Read already consumed.
			return new Utf8String(_array, start, _current - start - 1);   
		}

		private string ParseString()
		{
			_word.Reset();
			Skip();
			bool run = true;
			while (run)
			{
				if (IsEof)
				{
					run = false;
					break;
				}
				var c = Read();
				switch (c)
				{
					case (byte)'\"': //Final quote
						run = false;
						break;
					case (byte)'\\':
						if (IsEof)
						{
							run = false;
							break;
						}
						c = Read();
						switch (c)
						{
							case (byte)'\"':
							case (byte)'\\':
							case (byte)'/':
								_word.Append((char)c);
								break;

							case (byte)'b':
								_word.Append('\b');
								break;

							case (byte)'f':
								_word.Append('\f');
								break;

							case (byte)'n':
								_word.Append('\n');
								break;

							case (byte)'r':
								_word.Append('\r');
								break;

							case (byte)'t':
								_word.Append('\t');
								break;

							case (byte)'u':
								if (_last - _current < 4)
								{
									_current = _last;
									run = false;
									break;
								}
								uint codepoint = 0;
								codepoint = hu(Read()) << 12 | (uint)hu(Read()) << 8 | (uint)hu(Read()) << 4 | (uint)hu(Read());

								_word.Append((char)codepoint);
								break;
						}
						break;
					default:
						uint decoded;
						// Read already advanced past the lead byte, so decoding starts one byte
						// back and the cursor then moves over the remaining count - 1 bytes.
						byte count = Utf8Decoder.TryDecode(new ArraySegment<byte>(_array, _current - 1, _last - _current + 1), 0, out decoded);

						_current += count - 1; //Skip multibyte 

						// Sequences of up to three bytes fit one UTF-16 char; four-byte ones need
						// a surrogate pair.
						if (count <= 3)
						{
							_word.Append((char)decoded);
						}
						else
						{
							// split into two surrogates:
							decoded -= 0x10000;
							// Example: U+1F600 minus 0x10000 is 0xF600, giving high 0xD83D and low
							// 0xDE00.
							uint hi = (decoded >> 10) + 0xD800;
							_word.Append((char)hi);
							uint lo = (decoded & 0x3FF) + 0xDC00;
							_word.Append((char)lo);
						}
						break;
				}
			}
			return _word.ToString();
		}

		/// <summary>
		/// Looks ahead for a quoted discriminator key with a lower- or upper-case first letter and
		/// parses the word after its colon as an integer, without moving _current; e.g.
		/// {"Discriminator": 3} gives 3. The search runs over the rest of the input from the
		/// cursor. It returns null if no key is found, if input ends after it, or if the byte at
		/// the cursor is '}'.
		/// </summary>
		private int? PrefetchDiscriminator()
		{
			int current = _current;
			if (current >= _last || _array[current] == '}') return null;
			for (;;)
			{
				int idx = BoyerMoore.IndexOf(_array, current, _last - current, bytesIscriminator, 0, bytesIscriminator.Length);
				if (idx < 0)
				{
					return null;
				}
				current += idx;
				// A match counts only if the two bytes before it, within the searched range, are a
				// quote and 'd' or 'D'; otherwise the search resumes one byte further.
				if (current - 2 < _current || !(_array[current - 2] == '"'))
				{
					current++;
					continue;
				}
				if (!(_array[current - 1] == 'd' || _array[current - 1] == 'D'))
				{
					current++;
					continue;
				}
				current += bytesIscriminator.Length;
				if (current >= _last)
				{
					return null;
				}
				// Without a closing quote right after the key, searching resumes after the match.
				if (!(_array[current] == '"'))
				{
					continue;
				}
				current++;
				while (current < _last && _array[current] == ' ') current++;
				while (current < _last && _array[current] == ':') current++;
				while (current < _last && _array[current] == ' ') current++;
				// Spaces and colons are passed over, then the value runs up to the next word-break
				// byte.
				var posend = 0;
				while (current + posend < _last && !WORD_BREAK.Contains(_array[current + posend])) posend++;
				var type = new Utf8String(_array, current, posend);
				return (int)type.GetInt();
			}
		}

		private void EatWord()
		{
			byte b;
			while (true)
			{
				var nullableb = TryPeek();
				b = nullableb.GetValueOrDefault();
				if (nullableb == null || WORD_BREAK.Contains(b))
				{
					break;
				}
				Read();
			}
		}

		/// <summary>
		/// Value of one hex digit in either case, e.g. 'b' or 'B' gives 11; any other byte gives 0.
		/// </summary>
		internal static uint hu(byte b)
		{
			if ('0' <= b && b <= '9')
				return (uint)(b - '0');
			if ('a' <= b && b <= 'f')
				return (uint)(b - 'a' + 10);
			if ('A' <= b && b <= 'F')
				return (uint)(b - 'A' + 10);
			return 0;
		}

		/// <summary>
		/// Consumes a bare word and returns a Utf8String over those bytes of the input array.
		/// </summary>
		private Utf8String NextWord
		{
			get
			{
				int start = _current;
				EatWord();
				int count = _current - start;
				var w = new Utf8String(new ArraySegment<byte>(_array, start, count));
				return w;
			}
		}

		private bool IsEof
		{
			get { return _current >= _last; }
		}

		/// <summary>
		/// Peek and Read do no bounds check; every caller in this class checks IsEof or the bytes
		/// left before calling them.
		/// </summary>
		private byte Peek()
		{
			return _array[_current];
		}

		private byte? TryPeek()
		{
			if (_current >= _last) return null;
			return _array[_current];
		}

		private byte? TryRead()
		{
			if (_current >= _last) return null;
			var result = _array[_current];
			_current++;
			return result;
		}

		private byte Read()
		{
			var result = _array[_current];
			_current++;
			return result;
		}

		/// <summary>
		/// Advances one byte unchecked, passing a byte already peeked such as an opening bracket,
		/// quote or colon.
		/// </summary>
		private void Skip()
		{
			_current++;
		}

		/// <summary>
		/// Returns NONE at end of input. A sign or digit marks a number, while any other unlisted
		/// start byte is read as a word and checked against false, true and null. Anything else
		/// throws with that word as the message.
		/// </summary>
		private JsonToken NextToken
		{
			get
			{
				EatWhitespace();
				if (IsEof)
				{
					return JsonToken.NONE;
				}

				switch (Peek())
				{
					case (byte)'{':
						return JsonToken.CURLY_OPEN;
					case (byte)'}':
						Read();
						return JsonToken.CURLY_CLOSE;
					case (byte)'[':
						return JsonToken.SQUARED_OPEN;
					case (byte)']':
						Read();
						return JsonToken.SQUARED_CLOSE;
					case (byte)',':
						Read();
						return JsonToken.COMMA;
					case (byte)'"':
						return JsonToken.STRING;
					case (byte)':':
						return JsonToken.COLON;
					case (byte)'-':
					case (byte)'0':
					case (byte)'1':
					case (byte)'2':
					case (byte)'3':
					case (byte)'4':
					case (byte)'5':
					case (byte)'6':
					case (byte)'7':
					case (byte)'8':
					case (byte)'9':
						return JsonToken.NUMBER;
					default:
						var word = NextWord;

						if (word.EqualsFalse()) return JsonToken.FALSE;
						if (word.EqualsTrue()) return JsonToken.TRUE;
						if (word.EqualsNull()) return JsonToken.NULL;
						throw new JsonDeserializerException(word.ToString(), EndDiag());
				}
			}
		}
	}

	/// <summary>
	/// Carries the offending token or word as its message, with diagnostics built from the position
	/// and field-name stacks.
	/// </summary>
	public class JsonDeserializerException : Exception
	{
		public JsonDiagnostics Diagnostics { get; private set; }

		public JsonDeserializerException(string message, JsonDiagnostics diagnostics)
			: base(message)
		{
			Diagnostics = diagnostics;
		}
	}
}
