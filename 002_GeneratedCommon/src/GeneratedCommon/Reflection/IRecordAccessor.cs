/*
 * Declares index-based access to a record's fields, either as objects or as Number values.
 */
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Reflection
{
    public interface IRecordAccessor
    {
        object Get(int index);
        void Set(int index, object value);
    }

    public interface IRecordNumberAccessor
    {
        Number GetNumber(int index);
        void SetNumber(int index, Number value);
    }

}
