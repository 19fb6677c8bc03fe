/*
 * Marks this class as the Expedition kind of ActionRecord by returning a fixed Discriminator
 * value.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class ActionRecordExpedition
    {
        public override ActionRecordType Discriminator { get { return ActionRecordType.Expedition; } }
    }
}
