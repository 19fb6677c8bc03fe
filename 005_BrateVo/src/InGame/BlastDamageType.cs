namespace InGame
{
    /// <summary>
    /// What a blast does to whoever it catches; the masters give it as a number (see
    /// Utils.ConvertBlastDamageType).
    /// </summary>
    public enum BlastDamageType
    {
        /// <summary>No damage.</summary>
        None = 0,
        /// <summary>Kills outright.</summary>
        Death = 1,
        /// <summary>Takes half of the current HP (at least 1).</summary>
        HalveHp = 2,
        /// <summary>Leaves 1 HP.</summary>
        LeaveOneHp = 3,
    }
}
