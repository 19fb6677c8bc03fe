namespace BrateVo.DotRike
{
    /// <summary>
    /// Declaration order fixes the values, Baggage 0 and Storehouse 1.
    /// </summary>
    public enum ItemStorageType
    {
        Baggage,
        Storehouse,

        // The names the home pages use for the same two places.
        MyBag = Baggage,
        Bag = Baggage,
        Equipment = Baggage,
        Storage = Storehouse,
        WareHouse = Storehouse,
    }
}
