/*
 * Lets any value call ToJson(); a value type is boxed when it is passed to Serialize.
 */
namespace GeneratedCommon.Serialization.Json{
    public static class ToJsonExtensions {
        public static string ToJson<T>(this T obj) {
            return JsonSerializerFactory.Serialize(obj);
        }
    }
}
