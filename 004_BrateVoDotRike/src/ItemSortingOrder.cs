/*
 * Sort ranks numbered 0 to 12 in declaration order: the four equipped kinds take 0 to 3, and Gold
 * takes 12.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテムのソート順序。
    /// </summary>
    public enum ItemSortingOrder
    {
        EquippedWeapon,
        EquippedShield,
        EquippedAccessory,
        EquippedArrow,
        Weapon,
        Shield,
        Accessory,
        Arrow,
        Food,
        Potion,
        Magic,
        Wand,
        Gold,
    }
}
