namespace InGame
{
    /// <summary>
    /// The map chip set of a floor (FloorSettingMaster.MapChipId).
    /// </summary>
    public enum DungeonMapChipType
    {
        /// <summary>
        /// The set drawn over the remains background (BundlePath.GetMapChipRemainsBgPrefab).
        /// </summary>
        Remains = 6,
    }
}
