/*
 * Declares a two-way conversion between a source type and a destination type.
 */
namespace WelneLio.Storage
{
    public interface ISerializer<TSource, TDestination>
    {
        TDestination Serialize(TSource value);
        TSource Deserialize(TDestination value);
    }
}
