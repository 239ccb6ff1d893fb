namespace DRAREREX.Framework.UI.Contracts.ThemeManagement
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Selects the current theme and applies it to controls.
    /// </summary>
    public interface IThemeManager
    {
        /// <summary>
        /// Получает/устанавливает имя выбранной темы.
        /// </summary>
        String CurrentThemeName { get; set; }

        /// <summary>
        /// Получает выбранную в данный момент тему.
        /// </summary>
        ITheme CurrentTheme { get; }

        /// <summary>
        /// Применить текущую тему к указаному контрролу.
        /// </summary>
        void Apply(Object control);

        /// <summary>
        /// Собирает все темы в корневом каталоге Themes.
        /// </summary>
        IList<string> QueryAllThemes();
    }
}
