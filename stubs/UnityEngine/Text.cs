// Stand-in for the Unity engine (UnityEngine.TextGenerator, TextGenerationSettings, TextAnchor, TextAlignment, Font, FontStyle …): a plain text-size model (half-width ASCII, full-width others).
using System;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1,
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1,
    }

    public sealed class Font : Object
    {
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public sealed class TextGenerator
    {
        public int characterCountVisible { get; private set; }

        /// <summary>Counts how many characters fit in the extents, line by line, with the plain size model.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            // Always returns true, and font, fontStyle, scaleFactor and resizeTextForBestFit are
            // never read. Unity lays text out with these and returns false when generation fails.
            str = str ?? "";
            var size = settings.fontSize > 0 ? settings.fontSize : 14;
            var lineHeight = size * (settings.lineSpacing > 0 ? settings.lineSpacing : 1f);
            var maxWidth = settings.generationExtents.x;
            var maxLines = lineHeight > 0 ? (int)Math.Floor(settings.generationExtents.y / lineHeight) : 0;
            if (settings.verticalOverflow == VerticalWrapMode.Overflow || settings.generationExtents.y <= 0) maxLines = int.MaxValue;
            int lines = 1;
            float x = 0f;
            int visible = 0;
            foreach (var ch in str)
            {
                if (ch == '\n')
                {
                    lines++;
                    x = 0f;
                    if (lines > maxLines) break;
                    visible++;
                    continue;
                }
                var w = TextMetrics.CharWidth(ch, size);
                if (settings.horizontalOverflow == HorizontalWrapMode.Wrap && maxWidth > 0 && x + w > maxWidth && x > 0)
                {
                    lines++;
                    x = 0f;
                    if (lines > maxLines) break;
                }
                x += w;
                visible++;
            }
            characterCountVisible = visible;
            return true;
        }
    }

    internal static class TextMetrics
    {
        internal static float CharWidth(char ch, int fontSize)
        {
            return ch < 0x2E80 || (ch >= 0xFF61 && ch <= 0xFF9F) ? fontSize * 0.5f : fontSize;
        }

        internal static float LineWidth(string line, int fontSize)
        {
            float w = 0f;
            foreach (var ch in line) w += CharWidth(ch, fontSize);
            return w;
        }

        /// <summary>Width of the longest line, without wrapping.</summary>
        internal static float PreferredWidth(string text, int fontSize)
        {
            float max = 0f;
            foreach (var line in (text ?? "").Split('\n')) max = Math.Max(max, LineWidth(line, fontSize));
            return max;
        }

        /// <summary>Height of the text when wrapped at the given width (no wrapping when width &lt;= 0).</summary>
        internal static float PreferredHeight(string text, int fontSize, float lineSpacing, float wrapWidth)
        {
            int lines = 0;
            foreach (var line in (text ?? "").Split('\n'))
            {
                lines++;
                if (wrapWidth <= 0) continue;
                float x = 0f;
                foreach (var ch in line)
                {
                    var w = CharWidth(ch, fontSize);
                    if (x + w > wrapWidth && x > 0) { lines++; x = 0f; }
                    x += w;
                }
            }
            return lines * fontSize * lineSpacing;
        }
    }
}
