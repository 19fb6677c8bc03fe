using BrateVo.DotRike;

namespace InGame
{
    public static class ItemIdentificationTypeExtensions
    {
        /// <summary>
        /// Whether items of the category are known on sight in a dungeon with these flags;
        /// categories without a flag (monster crystals and the like) are always known.
        /// </summary>
        public static bool IsIdentified(this ItemIdentificationType flags, ItemCategoryType category)
        {
            switch (category)
            {
                case ItemCategoryType.Weapon: return flags.HasFlag(ItemIdentificationType.Weapon);
                case ItemCategoryType.Shield: return flags.HasFlag(ItemIdentificationType.Shield);
                case ItemCategoryType.Arrow: return flags.HasFlag(ItemIdentificationType.Arrow);
                case ItemCategoryType.Food: return flags.HasFlag(ItemIdentificationType.Food);
                case ItemCategoryType.Potion: return flags.HasFlag(ItemIdentificationType.Potion);
                case ItemCategoryType.Magic: return flags.HasFlag(ItemIdentificationType.Magic);
                case ItemCategoryType.Wand: return flags.HasFlag(ItemIdentificationType.Wand);
                case ItemCategoryType.Gold: return flags.HasFlag(ItemIdentificationType.Gold);
                case ItemCategoryType.Accessory: return flags.HasFlag(ItemIdentificationType.Accessory);
                default: return true;
            }
        }
    }
}
