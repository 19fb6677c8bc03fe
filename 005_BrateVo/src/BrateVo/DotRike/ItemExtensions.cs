using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike
{
    public static partial class ItemExtensions
    {
        /// <summary>
        /// Cursed items show in the curse colour, items with a bonus (value or ability) in the
        /// bonus colour, items below their master's strength in the negative colour.
        /// </summary>
        public static string GetFontColor(this Item item)
        {
            if (item.IsCursed) return ColorConstants.CursedColor;
            if (item.Value < 0) return ColorConstants.NegativeColor;
            if (item.Value > 0 || item.BonusAbility != null) return ColorConstants.BonusAbilityColor;
            return ColorConstants.DefaultColor;
        }

        public static string GetDisplayNameWithColor(this Item item)
        {
            return item.GetDisplayName().ToRichText(item.GetFontColor());
        }

        /// <summary>
        /// For a weapon or shield, its attack or defence against the one equipped ("攻撃力 4 → 6"),
        /// the new value coloured by whether it is better; empty for other items.
        /// </summary>
        public static string GetComparisonText(this Item item, ItemModel itemModel)
        {
            string label;
            int? current, value;
            switch (item.ItemMaster.Type)
            {
                case ItemCategoryType.Weapon:
                    label = TermDefinition.Common.Attack;
                    current = itemModel.EquippedWeapon?.Offense;
                    value = item.Offense;
                    break;
                case ItemCategoryType.Shield:
                    label = TermDefinition.Common.Defence;
                    current = itemModel.EquippedShield?.Defense;
                    value = item.Defense;
                    break;
                default:
                    return string.Empty;
            }
            var before = current ?? 0;
            var after = value ?? 0;
            var color = after > before ? ColorConstants.PositiveColor : after < before ? ColorConstants.NegativeColor : ColorConstants.DefaultColor;
            return label + " " + before + " → " + after.ToString().ToRichText(color);
        }
    }
}
