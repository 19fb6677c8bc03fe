namespace InGame
{
    /// <summary>
    /// Why a character died: removed by the system (transformation, fusion), killed by the
    /// player, by poison, by its own blast, by another's blast, or otherwise (another enemy, a
    /// trap).
    /// </summary>
    public enum DeathCauseType
    {
        System,
        Player,
        /// <summary>
        /// Death of an enemy at the player's hand, as the capture rule names it.
        /// </summary>
        Enemy = Player,
        Poison,
        SelfDestruction,
        DestructionInvolved,
        Other,
    }
}
