/*
 * Category helpers that say which item categories can be equipped and which seal type a category
 * falls under.
 */
namespace BrateVo.DotRike
{
    public static class ItemCategoryTypeExtensions
    {
        /// <summary>
        /// Only Weapon, Shield, Arrow and Accessory are equippable; every other category returns
        /// false.
        /// </summary>
        public static bool CanEquip(this ItemCategoryType type)
        {
            switch (type) {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                case ItemCategoryType.Arrow:
                case ItemCategoryType.Accessory:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Categories without their own seal, such as Arrow and Accessory, map to SealType.None.
        /// </summary>
        public static SealType ToSealType(this ItemCategoryType category)
        {
            switch (category) {
                case ItemCategoryType.Potion: return SealType.Potion;
                case ItemCategoryType.Magic: return SealType.Magic;
                case ItemCategoryType.Wand: return SealType.Wand;
                case ItemCategoryType.Weapon: return SealType.Weapon;
                case ItemCategoryType.Shield: return SealType.Shield;
                case ItemCategoryType.Crystal: return SealType.Crystal;
                case ItemCategoryType.Food: return SealType.Food;
                default: return SealType.None;
            }
        }
    }
}
