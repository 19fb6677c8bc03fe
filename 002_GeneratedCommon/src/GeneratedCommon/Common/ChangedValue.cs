/*
 * An immutable pair holding a value before and after a change, set once through the constructor.
 */
namespace GeneratedCommon.Common
{
    public struct ChangedValue<T>
    {
        public ChangedValue(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }
        public T NewValue { get; }
    }
}
