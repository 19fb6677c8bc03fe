/*
 * Declares a writer that receives object, array, key, separator and value events in order and
 * exposes the bytes written as Result.
 */
using GeneratedCommon.Text;
using System;

namespace GeneratedCommon.Serialization.Experimental
{
    public interface IFormatter
    {
        void BeginObject(int? discriminator, uint? nullFlags);

        void Value(Number value);

        void Value(UnionString value);

        void EndObject();

        void Separator();

        void Key(UnionString name);

        void BeginArray(int? length);

        void EndArray();

        ArraySegment<byte> Result { get; }
    }
}
