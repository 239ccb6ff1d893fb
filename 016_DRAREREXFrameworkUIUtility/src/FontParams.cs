using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// A theme font with the colour to draw it in. Two instances are equal when they name the same
    /// theme font and the same colours, so a renderer can tell whether its cached text is stale.
    /// </summary>
    public class FontParams
    {
        public FontParams(ThemeFont themeFont, Color color)
        {
            ThemeFont = themeFont;
            Color = color;
        }

        public FontParams(string fontName, float fontSize, FontStyle fontStyle, Color color)
            : this(new ThemeFont(fontName, fontSize, fontStyle), color)
        {
        }

        public ThemeFont ThemeFont { get; }

        public Font Font => ThemeFont.GetFont();

        public Color Color { get; set; }

        /// <summary>
        /// When set, the text is drawn with an outline of this colour.
        /// </summary>
        public Color? OutlineColor { get; set; }

        public bool UseGdiPlus { get; set; }

        public override bool Equals(object obj)
        {
            return obj is FontParams other
                && ReferenceEquals(ThemeFont, other.ThemeFont)
                && Color == other.Color
                && OutlineColor == other.OutlineColor
                && UseGdiPlus == other.UseGdiPlus;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(ThemeFont, Color, OutlineColor, UseGdiPlus);
        }

        public static bool operator ==(FontParams first, FontParams second)
        {
            return ReferenceEquals(first, null) ? ReferenceEquals(second, null) : first.Equals(second);
        }

        public static bool operator !=(FontParams first, FontParams second)
        {
            return !(first == second);
        }
    }
}
