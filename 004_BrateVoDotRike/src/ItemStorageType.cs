namespace BrateVo.DotRike
{
    /// <summary>
    /// Declaration order fixes the values, Baggage 0 and Storehouse 1.
    /// </summary>
    public enum ItemStorageType
    {
        Baggage,
        Storehouse,
    }
}
