namespace BrateVo.DotRike
{
    /// <summary>
    /// Which table an enemy's dropped items are drawn from.
    /// </summary>
    public enum EnemyDropItemTableType
    {
        EnemyDropItemMaster = 0,
    }
}
