using System;
using GeneratedCommon.Serialization;

namespace WelneLio.Storage {
        /// <summary>
        /// A helper class for instanciating generic delegated serializer.
        /// </summary>
    public static class StringSerializer {
        /// <summary>
        /// Create a string serializer with obvious delegate types.
        /// </summary>
        /// <param name="serializer"></param>
        /// <param name="deserializer"></param>
        /// <typeparam name="T">Source type.</typeparam>
        /// <returns></returns>
        public static ISerializer<T, string> Create<T>(Func<T, string> serializer, Func<string, T> deserializer) {
            // Saves spelling out both type arguments of DelegateSerializer with string as the
            // destination.
            return new DelegateSerializer<T, string>(serializer, deserializer);
        }
    }
}
