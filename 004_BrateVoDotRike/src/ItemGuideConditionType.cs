/*
 * Two condition kinds, numbered from 1: by category or by master id.
 */
namespace BrateVo.DotRike
{
    public enum ItemGuideConditionType
    {
        Category = 1,
        MasterId = 2,
    }
}
