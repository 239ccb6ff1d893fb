/*
 * Pairs a ThemeFont with a Color that can be changed later; the copy constructor reads both from
 * another instance, and GetFontParams passes them to a new FontParams.
 */
using System;
using System.Drawing;


namespace DRAREREX.Framework.UI.Utility.Theme
{
    [Serializable]
    public class ThemeColoredFont
    {
        public ThemeFont Font { get; }

        public Color Color { get; set; }

        public ThemeColoredFont(ThemeColoredFont coloredFont) : this(coloredFont.Font, coloredFont.Color)
        {
        }

        public ThemeColoredFont(ThemeFont font, Color color)
        {
            Font = font;
            Color = color;
        }

        public FontParams GetFontParams()
        {
            return new FontParams(Font, Color);
        }
    }
}
