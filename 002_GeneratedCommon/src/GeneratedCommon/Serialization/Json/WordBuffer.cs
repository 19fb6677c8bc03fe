/*
 * Builds a string one char at a time in an array that grows. As a struct, it must stay in a field
 * or local that is not copied, because Append on a copy advances only the copy's length.
 */
using GeneratedCommon.Collections;

namespace GeneratedCommon.Serialization.Json {
    struct WordBuffer {
        char[] _buffer;
        int _length;
        public void Append(char c) {
            if(_buffer == null) {
                // The array is created on the first Append and doubles whenever it is full: 5, 10,
                // 20.
                _buffer = new char[5];
            } else if(_buffer.Length == _length) {
                var oldBuffer = _buffer;
                _buffer = new char[_buffer.Length*2];
                oldBuffer.Copy(_buffer);
            }
            _buffer[_length] = c;
            _length++;
        }

        /// <summary>
        /// Keeps the array so the next word reuses it.
        /// </summary>
        public void Reset() { _length = 0; }

        public override string ToString() {
            // Gives an empty string before the first Append.
            return _buffer == null ? "" : new string(_buffer, 0, _length);
        }
    }
}
