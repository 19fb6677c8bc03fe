/*
 * Lists reader token kinds, numbered from 1 so that 0 is unused.
 */
namespace GeneratedCommon.Serialization.Experimental
{
    public enum ReaderTokenType
    {
        ObjectStart = 1,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Property,
        Value,
    }
}
