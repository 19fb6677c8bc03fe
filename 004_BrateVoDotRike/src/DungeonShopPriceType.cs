namespace BrateVo.DotRike
{
    /// <summary>
    /// Discriminator of DungeonShopPrice: how an item of the dungeon shop is paid for.
    /// </summary>
    public enum DungeonShopPriceType
    {
        Charge = 1,
        Free = 2,
        Medal = 3,
    }
}
