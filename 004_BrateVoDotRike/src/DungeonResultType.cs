namespace BrateVo.DotRike
{
    /// <summary>
    /// How a dungeon run ended. The first five are the normal results (DungeonResultTypeExtensions.IsNormalResult).
    /// </summary>
    public enum DungeonResultType
    {
        GameClear = 1,
        GameOver = 2,
        EscapeWithAllItems = 3,
        EscapeWithOnlyEquipments = 4,
        EscapeWithOnlyWeaponAndShield = 5,
        Clear = 6,
        Salvation = 7,
        Retreat = 8,
    }
}
