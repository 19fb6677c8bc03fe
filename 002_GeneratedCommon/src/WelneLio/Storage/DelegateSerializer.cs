using System;
using GeneratedCommon.Serialization;

namespace WelneLio.Storage {
    /// <summary>
    /// Generic delegated serializer.
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    /// <typeparam name="TDestination"></typeparam>
    public class DelegateSerializer<TSource, TDestination> : ISerializer<TSource, TDestination> {

        private readonly Func<TSource, TDestination> _s;

        private readonly Func<TDestination, TSource> _d;

        /// <summary>
        /// Create a serializer with delegates.
        /// </summary>
        /// <param name="serializer"></param>
        /// <param name="deserializer"></param>
        public DelegateSerializer(Func<TSource, TDestination> serializer, Func<TDestination, TSource> deserializer) {
            _s = serializer;
            _d = deserializer;
        }

        public TDestination Serialize(TSource value) {
            return _s(value);
        }

        public TSource Deserialize(TDestination value) {
            return _d(value);
        }
    }
}
