using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Framework.UI.Contracts.ThemeManagement
{
    using System;
    using System.Drawing;
    using Utility.Theme;

    /// <summary>
    /// Fonts and size parameters of a theme.
    /// </summary>
    public interface ITheme
    {
        /// <summary>
        /// Обычный шрифт.
        /// </summary>
        ThemeFontName NormalFontName { get; }

        /// <summary>
        /// Шрифт с пробелами у краев.
        /// </summary>
        ThemeFontName ShortSpaceFontName { get; }

        /// <summary>
        /// Шрифт с пиксельной обводкой.
        /// </summary>
        ThemeFontName PixelFontName { get; }

        /// <summary>
        /// Возвращает обычный шрифт указанного размера.
        /// </summary>
        ThemeFont GetNormalFont(Int32 size, FontStyle style);

        /// <summary>
        /// Возвращает шрифт с пробелами у краев.
        /// </summary>
        ThemeFont GetShortSpaceFont(Single size, FontStyle style);

        /// <summary>
        /// Отдаёт %тношения доступных размеров шрифтов.
        /// </summary>
        ThemeFontRatio GlobalFontRatio { get; }
        ThemeParameter<Size> MinimalButtonSize { get; }

        /// <summary>
        /// Factor applied to text size for different languages.
        /// </summary>
        float TextSizeLocalizationCoefficient { get; }
    }
}
