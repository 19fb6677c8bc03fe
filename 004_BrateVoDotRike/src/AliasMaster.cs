/*
 * Derives the record's IIdentifiable identity from its integer Id property.
 */
using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public partial class AliasMaster : IIdentifiable
    {
        Identity IIdentifiable.Id { get { return this.Id.ToIdentity(); } }
    }
}
