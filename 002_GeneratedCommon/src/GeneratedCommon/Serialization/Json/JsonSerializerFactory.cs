/*
 * Hands out JSON serializers and deserializers through a single shared Instance. Each Get call
 * builds a new object, so no buffer is shared between calls. The static helpers send strings
 * through SerializeToString and DeserializeFromString on Instance.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Collections;
using GeneratedCommon.Text;

namespace GeneratedCommon.Serialization.Json {
    public class JsonSerializerFactory : ISerializerFactory {
        public static JsonSerializerFactory Instance { get; } = new JsonSerializerFactory();
        public IDeserializer GetDeserializer(System.ArraySegment<byte> data) {
            return new JsonDeserializer(data);
        }

        public ISerializer GetSerializer() {
            return new JsonSerializer();
        }
        public static string Serialize(object obj) {
            return Instance.SerializeToString(obj);
        }

        public static T Deserialize<T>(string json) {
            return Instance.DeserializeFromString<T>(json);
        }
    }
}
