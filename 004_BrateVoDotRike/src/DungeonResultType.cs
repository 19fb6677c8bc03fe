namespace BrateVo.DotRike
{
    /// <summary>
    /// How a dungeon run ended. The first five are the normal results (DungeonResultTypeExtensions.IsNormalResult).
    /// </summary>
    public enum DungeonResultType
    {
        GameClear = 0,
        GameOver = 1,
        EscapeWithAllItems = 2,
        EscapeWithOnlyEquipments = 3,
        EscapeWithOnlyWeaponAndShield = 4,
        Clear = 5,
        Salvation = 6,
        Retreat = 7,
    }
}
