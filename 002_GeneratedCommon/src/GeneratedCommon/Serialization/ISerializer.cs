/*
 * Declares disposable serializer and deserializer contracts, and a factory that creates either,
 * the deserializer reading from a byte segment.
 */
using System;

namespace GeneratedCommon.Serialization
{
    public interface ISerializer : IDisposable
    {
        void Serialize(object value);
        ArraySegment<byte> Full { get; }
    }

    public interface IDeserializer : IDisposable
    {
        object Deserialize(Type t);
    }

    public interface ISerializerFactory
    {
        ISerializer GetSerializer();

        IDeserializer GetDeserializer(ArraySegment<byte> data);
    }
}
