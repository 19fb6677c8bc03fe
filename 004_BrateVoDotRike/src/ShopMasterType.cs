namespace BrateVo.DotRike
{
    public enum ShopMasterType
    {
        /// <summary>
        /// Zero is Gold, so an unset shop type reads as a gold shop.
        /// </summary>
        Gold = 0,
        Charge = 1,
        Medal = 2,

        /// <summary>
        /// The name the shop dialog gives a one-time item entry; no record is of this kind.
        /// </summary>
        Item = 3,
    }
}
