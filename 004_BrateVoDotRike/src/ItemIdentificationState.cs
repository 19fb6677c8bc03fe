/*
 * Three states from 0; Identified and Unknown alias the first and last.
 */
namespace BrateVo.DotRike
{
    public enum ItemIdentificationState
    {
        IdentifiedDirectly,
        IdentifiedIndirectly,
        Unidentified,

        Identified = IdentifiedDirectly,
        Unknown = Unidentified,
    }
}
