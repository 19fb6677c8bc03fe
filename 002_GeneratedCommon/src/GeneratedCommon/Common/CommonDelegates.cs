/*
 * Cached shared delegates: a no-op action, an identity function and a no-op one-argument action,
 * each bound to an extension method over a null receiver so it is created only once.
 */
using GeneratedCommon.Common.Internal;
using System;
namespace GeneratedCommon.Common
{
    public static class CommonDelegates
    {
        public static readonly Action Empty = ((object)null).Empty;
    }

    public static class CommonDelegates<T>
    {
        public static readonly Func<T, T> Id = ((object)null).Id<T>;
        public static readonly Action<T> Empty = ((object)null).Empty<T>;
    }
}
