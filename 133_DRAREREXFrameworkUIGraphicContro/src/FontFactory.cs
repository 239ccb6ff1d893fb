using System.Windows.Forms;
using System.Drawing;

using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public static class FontFactory
    {
        /// <summary>
        /// Resolved from the service locator on every access, so fonts follow the theme that is
        /// active when they are created.
        /// </summary>
        public static ITheme CurrentTheme => ServiceLocator.GetInstance<IThemeManager>().CurrentTheme;

        /// <summary>
        /// Creates normal themed font
        /// </summary>
        /// <param name="size">Size of the font</param>
        /// <param name="style">Style of the font. Can be bitwise combination</param>
        /// <param name="unit">Desired unit of the font</param>
        /// <param name="gdiCharSet">GDI character set to use</param>
        /// <returns>Normal font as defined in the theme</returns>
        public static ThemeFont MakeNormalThemeFont(float size, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Pixel, byte gdiCharSet = 1)
        {
            // The null argument is passed through to ThemeFont unchanged; the unit defaults to
            // pixels, not points.
            return new ThemeFont(CurrentTheme.NormalFontName, size, style, null, unit, gdiCharSet);
        }

        /// <summary>
        /// Returns a new Font on every call; the caller owns it and must dispose it.
        /// </summary>
        public static Font MakeNormalFont(float size, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Pixel, byte gdiCharSet = 1)
        {
            return MakeNormalThemeFont(size, style, unit, gdiCharSet).GetFont();
        }

        /// <summary>
        /// Creates short space themed font
        /// </summary>
        /// <param name="size">Size of the font</param>
        /// <param name="style">Style of the font. Can be bitwise combination</param>
        /// <param name="unit">Desired unit of the font</param>
        /// <param name="gdiCharSet">GDI character set to use</param>
        /// <returns>Short space font as defined in the theme</returns>
        public static ThemeFont MakeShortSpaceThemeFont(float size, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Pixel, byte gdiCharSet = 1)
        {
            // Same as the normal font, except the family name comes from the theme's short space
            // font.
            return new ThemeFont(CurrentTheme.ShortSpaceFontName, size, style, null, unit, gdiCharSet);
        }

        public static Font MakeShortSpaceFont(float size, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Pixel, byte gdiCharSet = 1)
        {
            return MakeShortSpaceThemeFont(size, style, unit, gdiCharSet).GetFont();
        }
    }
}
