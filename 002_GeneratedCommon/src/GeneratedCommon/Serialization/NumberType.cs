/*
 * Numbers the kinds of value a Number can hold, from 0 for null to 14 for TimeSpan; the byte base
 * type keeps each tag to one byte.
 */
namespace GeneratedCommon.Serialization
{
    /// <summary>
    /// Number構造体で使用する番号です。データ長圧縮のため、255の制約が入っています。
    /// </summary>
    public enum NumberType : byte
    {
        _null = 0,
        _bool = 1,
        _byte = 2,
        _sbyte = 3,
        _short = 4,
        _ushort = 5,
        _int = 6,
        _uint = 7,
        _long = 8,
        _ulong = 9,
        _float = 10,
        _double = 11,
        _DateTime = 12,
        _DateTimeOffset = 13,
        _TimeSpan = 14,
    }
}
