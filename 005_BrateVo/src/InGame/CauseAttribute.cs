namespace InGame
{
    /// <summary>
    /// Extra facts about a piece of damage: the attacker resisted its own blast heat, or the
    /// damage comes from a blast and must not set off another enemy's blast.
    /// </summary>
    public enum CauseAttribute
    {
        None,
        ResistedHighHeat,
        DisallowEnemyBlast,
    }
}
