/*
 * Holds the position of one JSON token in a UTF-8 byte buffer and the names of the keys that
 * enclose it, and formats them for error messages. Begin and End are byte offsets into the data.
 * Location turns Begin into a 1-based row and column by scanning the bytes that come before it.
 */
using System.Linq;
using GeneratedCommon.Text;
using System.Collections.Generic;

namespace GeneratedCommon.Serialization.Json {
    public class JsonDiagnostics {
        private readonly byte[] _data;
        public JsonDiagnostics(byte[] data, int beginPosition, int endPosition, IEnumerable<string> nameStack) {
            _data = data;
            Begin = beginPosition;
            End = endPosition;
            // Reverses nameStack; a Stack<string> enumerates newest first, so in that case Keys
            // run outermost to innermost and Key joins them as "a.b.c".
            Keys = nameStack.Reverse().ToArray();
        }
        public Utf8String Data { get { return new Utf8String(_data); } }
        public Utf8String Token { get { return new Utf8String(_data, Begin, End - Begin); } }
        public int Begin { get; }
        public int End { get; }
        public IEnumerable<string> Keys { get; }
        public string Key { get { return string.Join(".", Keys.ToArray()); } }
        /// <summary>
        /// The last number printed is the token's length in bytes, End - Begin, not End.
        /// </summary>
        public override string ToString() { return string.Format("token: ({0}), row/col: ({1}) range: ({2}, {3})", Token, Location, Begin, End - Begin); }
        public TextLocation Location { get { return GetLocation(_data); } }
        public TextLocation GetLocation(byte[] text) {
            int r = 1, c = 1;
            foreach (var i in text.Take(Begin)) {
                if (i == '\n') {
                    r++;
                    c = 1;
                }
                // Only UTF-8 lead bytes count, so a multi-byte character moves the column by one.
                // For "ab\ncd" with Begin 4 the result is row 2, column 2.
                if (i != '\r' && i != '\n' && Utf8Decoder.IsFirstByte(i)) c++;
            }
            return new TextLocation(r, c);
        }
    }
}
