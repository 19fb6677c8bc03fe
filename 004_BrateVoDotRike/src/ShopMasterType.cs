namespace BrateVo.DotRike
{
    public enum ShopMasterType
    {
        /// <summary>
        /// Zero is Gold, so an unset shop type reads as a gold shop.
        /// </summary>
        Gold = 0,
        Charge = 1,
    }
}
