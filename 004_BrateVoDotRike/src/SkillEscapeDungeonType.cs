namespace BrateVo.DotRike
{
    /// <summary>
    /// Zero is AllItems, the widest choice, and is the default.
    /// </summary>
    public enum SkillEscapeDungeonType
    {
        AllItems = 0,
        OnlyEquipments = 1,
        OnlyWeaponAndShield = 2,

        All = AllItems,
        /// <summary>
        /// Not an escape: the run goes on from the same floor.
        /// </summary>
        KeepFloorAndProgress = 3,
    }
}
