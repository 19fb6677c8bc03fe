/*
 * Shared named colors, all but one written as "#RRGGBB" strings. They can be dropped straight into
 * rich-text color tags or turned into a Color with ToColor.
 */
using UnityEngine;
using UniRx;

namespace BrateVo.DotRike
{
    public class ColorConstants
    {
        public static readonly string DefaultColor = "#FFFFFF";
        public static readonly string PositiveColor = "#00E6FF";
        public static readonly string NegativeColor = "#FF0040";
        public static readonly string DamageColor = "#FF4040";
        public static readonly string AttackColor = "#FF4040";
        public static readonly string HealColor = "#80FF00";
        public static readonly string ExpColor = "#60CCFF";
        public static readonly string TrapColor = "#FF9900";
        public static readonly string StatusColor = "#CC60FF";
        public static readonly string UnidentifiedColor = "#66FF66";
        public static readonly string CursedColor = "#BB55FF";
        /// <summary>
        /// An alias that always holds the same value as PositiveColor.
        /// </summary>
        public static readonly string BonusAbilityColor = PositiveColor;
        public static readonly string SystemMessageColor = "#E0DD30";
        /// <summary>
        /// The only Color-typed entry. Its alpha is 102 of 255, about 40% opaque, so it tints a
        /// selection without hiding what is under it.
        /// </summary>
        public static readonly Color SelectedColor = new Color32(82, 158, 226, 102);
    }
}
