/*
 * Unlock condition kinds numbered 1 to 5; zero matches no member.
 */
namespace BrateVo.DotRike
{
    public enum UnlockConditionType
    {
        Dungeon = 1,
        Expedition = 2,
        Paid = 3,
        Unimplemented = 4,
        UnlockByScenario = 5,
    }
}
