namespace BrateVo.DotRike
{
    /// <summary>
    /// Monster families; killer and protector abilities name them (Ability.GetEnemyKillerAbilityType).
    /// </summary>
    public enum EnemyType
    {
        None = 0,
        Beast = 1,
        Inorganic = 2,
        DemiHuman = 3,
        Dragon = 4,
        Slime = 5,
        Plant = 6,
        Devil = 7,
        NonAttribute = 8,
        Try = 9,
    }
}
