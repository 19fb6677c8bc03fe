namespace InGame
{
    /// <summary>
    /// Outcome of downgrading an equipped weapon or shield: nothing equipped, resisted by an
    /// ability, lowered, or already at the lower limit.
    /// </summary>
    public enum DowngradingEquipmentResultType
    {
        None,
        Guarded,
        DownStrength,
        Cancel,
    }
}
