/*
 * Lists the kinds of value a reader can report.
 */
namespace GeneratedCommon.Serialization.Experimental
{
    public enum ReaderValueType
    {
        String,
        Number,
        Object,
        Array,
        True,
        False,
        Null
    }
}
