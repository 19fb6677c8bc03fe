namespace BrateVo.DotRike
{
    /// <summary>
    /// Kinds of dungeon (DungeonMaster.IsNormal, IsTimeAttack, ...).
    /// </summary>
    public enum DungeonType
    {
        Normal = 0,
        TimeAttack = 1,
        Tutorial = 2,
        Puzzle = 3,
        BossRush = 4,
    }
}
