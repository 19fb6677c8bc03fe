/*
 * Gives each AdWatchedDateTime an identity derived only from its WatchedDateTime value.
 */
using WelneLio.Inventories;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class AdWatchedDateTime : IIdentifiable
    {
        Identity IIdentifiable.Id { get { return WatchedDateTime.ToIdentity(); } }
    }
}
