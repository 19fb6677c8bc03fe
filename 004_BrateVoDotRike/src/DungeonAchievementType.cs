namespace BrateVo.DotRike
{
    /// <summary>
    /// Achievements a dungeon run can earn.
    /// </summary>
    public enum DungeonAchievementType
    {
        Clear = 1,
        SpecialClear = 2,
        SpecialClearFromCheckpoint = 3,
        TargetTimeClear = 4,
    }
}
