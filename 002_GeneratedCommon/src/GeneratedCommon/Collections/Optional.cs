namespace GeneratedCommon.Collections
{
    /// <summary>
    /// A value that may be absent, for any T; default is absent.
    /// </summary>
    public struct Optional<T>
    {
        readonly T _value;

        public bool HasValue { get; }

        public Optional(T value)
        {
            _value = value;
            HasValue = true;
        }

        public T GetValueOrDefault() => _value;

        public static implicit operator Optional<T>(T value) => new Optional<T>(value);
    }
}
