namespace BrateVo.DotRike
{
    /// <summary>
    /// Discriminator of CharacterInterruptionData; zero selects no concrete record.
    /// </summary>
    public enum CharacterInterruptionDataType
    {
        InvalidCharacterInterruptionData = 0,
        PlayerInterruptionData = 1,
        EnemyInterruptionData = 2,
    }
}
