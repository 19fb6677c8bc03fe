/*
 * No-op and identity methods written as extensions on object, so that delegates can be bound to
 * them with a null receiver.
 */
namespace GeneratedCommon.Common.Internal
{
    internal static class Currying
    {
        internal static void Empty(this object a)
        {
        }

        internal static void Empty<T>(this object a, T x)
        {
        }

        internal static T Id<T>(this object a, T x)
        {
            return x;
        }
    }
}
