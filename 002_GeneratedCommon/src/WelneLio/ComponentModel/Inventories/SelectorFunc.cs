/*
 * Declares delegates that map a source to a target, optionally reusing an old one, and that map
 * either to an ordering key.
 */
namespace WelneLio.ComponentModel.Inventories
{
    public delegate TTarget SelectorFunc<TSource, TTarget>(TSource source, TTarget oldInstance = default(TTarget));
    public delegate TOrder SourceToOrderFunc<TSource, TOrder>(TSource source);
    public delegate TOrder TargetToOrderFunc<TTarget, TOrder>(TTarget source);
}
