/*
 * Declares an item identified by an Identity value.
 */
using GeneratedCommon;

namespace WelneLio.Inventories
{
    public interface IIdentifiable
    {
        Identity Id { get; }
    }
}
