/*
 * Converts colors between UnityEngine.Color and "#RRGGBB" strings, and wraps text in Unity
 * rich-text color tags. These strings are the same format ColorConstants uses.
 */
using System;
using UnityEngine;
using UniRx;

namespace BrateVo.DotRike
{
    public static class ColorExtensions
    {
        public static string ToHex(this Color color)
        {
            // Converting to Color32 scales each 0–1 channel to a byte, so pure red becomes
            // "#FF0000". Alpha is left out of the result.
            var x = (Color32)color;
            return "#" + x.r.ToString("X2") + x.g.ToString("X2") + x.b.ToString("X2");
        }

        public static string ToRichText(this string text, Color color)
        {
            return "<color=" + color.ToHex() + ">" + text + "</color>";
        }

        public static string ToRichText(this string text, string hexColor)
        {
            return "<color=" + hexColor + ">" + text + "</color>";
        }

        /// <summary>
        /// Expects a leading '#' followed by six hex digits. "#FF9900" gives r 255, g 153, b 0, and
        /// alpha is always set to fully opaque.
        /// </summary>
        public static Color ToColor(this string colorConstant)
        {
            Color32 color;
            color.r = (byte)Convert.ToInt32(colorConstant.Substring(1, 2), 16);
            color.g = (byte)Convert.ToInt32(colorConstant.Substring(3, 2), 16);
            color.b = (byte)Convert.ToInt32(colorConstant.Substring(5, 2), 16);
            color.a = 255;

            return color;
        }
    }
}
