/*
 * Keeps every loaded or created theme in a dictionary keyed by theme name and tracks which one is
 * current. Setting CurrentThemeName switches to a theme already in memory, or else reads a
 * BinaryFormatter file with the thm extension from the application base directory, trying the
 * Default file when a different file fails. Each successful switch copies the theme's global font
 * ratio into FontHelper. SaveTheme writes a stored theme back to disk, and Apply passes a control
 * to the current theme.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>
    /// Represents the theme manager
    /// </summary>
    public sealed class ThemeManager : IThemeManager
    {
        /// <summary>
        /// Replaces any extension on a theme name when the file path is built, so "Blue" and
        /// "Blue.xml" both map to Blue.thm.
        /// </summary>
        public const string THEME_FILE_EXTENSION = "thm";

        /// <summary> Отладочные функции 
        /// </summary>
        private ILogger Log { get { return BaseUtils.Logging.Log.WithContext(this); } }

        #region add new theme

        public void AddNewThemeAndMakeItCurrent(string themeName, 
            ThemeFontName normalFontName,
            ThemeFontName shortSpaceFontName,
            ThemeFontName pixelFontName,
            ThemeFontRatio globalFontRatio,
            ThemeParameter<Size> minimalButtonSize)
        {
            Guard.ArgumentNotNull(themeName, "themeName");

            Theme theme;
            // An existing theme with this name is kept as it is and the font and size arguments
            // are ignored; the setter below then finds it in the dictionary without reading a
            // file.
            if (!_themes.TryGetValue(themeName, out theme))
            {
                theme = new Theme(themeName, DEFAULT_GROUP, normalFontName, shortSpaceFontName,
                                  pixelFontName, globalFontRatio, minimalButtonSize);
                addTheme(theme);
            }
            CurrentThemeName = themeName;
        }

        #endregion

        #region SaveTheme

        /// <summary>
        /// Saves the theme with the specified name to a file.
        /// </summary>
        /// <param name="name">Name of the theme to save</param>
        /// <param name="path">The pathName where to save the theme</param>
        public void SaveTheme(string name, string path)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            Guard.ArgumentNotNullOrEmpty(path, "path");

            // An unknown name returns before the file is opened, so no file is created or
            // truncated.
            if (!_themes.TryGetValue(name, out Theme theme))
            {
                return;
            }
            try
            {
                // FileMode.Create overwrites any file at path; exceptions from opening or
                // serializing are only logged, so the caller gets no signal.
                using (FileStream fs = File.Open(path, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, theme);
                    fs.Close();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, $"Unable to save skin: name - {name}, path - {path}!");
            }
        }

        #endregion

        #region load theme

        /// <summary>
        /// Загрузка темы при изменении значения свойства CurrentThemeName, если тема ещё не загружена.
        /// <param name="themeFileName">Path to a theme file</param>
        /// </summary>
        private string loadTheme(string themeFileName)
        {
            Guard.ArgumentNotNullOrEmpty(themeFileName, "themeFileName");

            // Returns the Name stored inside the loaded file, or the Default theme's name after a
            // fallback, or null; it need not equal the requested name.
            var themeFilePath= getThemeFileFullPath(themeFileName);
            return loadThemeFile(themeFilePath, () =>
            {
                //если не удалось загрузить theme
                string defaultThemeFileName = getThemeFileFullPath(DEFAULT_GROUP);

                // Comparing full paths prevents a second attempt on the same file when the Default
                // theme itself is the one that failed.
                if (themeFilePath == defaultThemeFileName)
                {
                    return null;
                }

                Log.Info($"Try to load Default Theme...");

                // No onError is passed here, so a failing Default file ends the chain with null.
                return loadThemeFile(defaultThemeFileName);
            });
        }

        private string getThemeFileFullPath(string themeFileName)
        {
            //ignore extension file name
            var fileName = Path.ChangeExtension(themeFileName, THEME_FILE_EXTENSION);
            // Example: "Blue" becomes Blue.thm and is combined with PathUtility.AppBaseDirectory.
            return Path.Combine(PathUtility.AppBaseDirectory, fileName);
        }

        /// <summary>
        /// Загружает тему из указанного файла; при ошибке возвращает результат onError
        /// </summary>
        private string loadThemeFile(string themeFilePath, Func<string> onError = null)
        {
            try
            {
                Log.Debug($"LoadTheme path: '{themeFilePath}'");
                using (FileStream fs = File.Open(themeFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    Theme theme = (Theme)bf.Deserialize(fs);
                    // Skins are deserialized before the theme is stored, and storing by indexer
                    // replaces any theme already registered under the same name.
                    theme.DeserializeSkins();
                    _themes[theme.Name] = theme;
                    Log.Debug($"Theme file loading finished: NormalFont='{theme.NormalFontName.GetValue()}', " +
                                                           $"ShortSpaceFont='{theme.ShortSpaceFontName.GetValue()}', " +
                                                           $"PixelFont='{theme.PixelFontName.GetValue()}', GlobalFontRatio={theme.GlobalFontRatio.GetValue()}, " +
                                                           $"MinimalButtonWidth={theme.MinimalButtonSize.GetValue().Width}");
                    return theme.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Error loading Theme '{themeFilePath}'");
                // Yields onError's result, or null when no handler was supplied.
                return onError?.Invoke();
            }
        }

        #endregion

        private void addTheme(Theme theme)
        {
            // Dictionary.Add throws on a duplicate name, so the caller checks TryGetValue first.
            _themes.Add(theme.Name, theme);
        }

        #region IThemeManager

        /// <summary>
        /// Returns null for a name that is not registered; while no current name has been set, the
        /// null key makes the dictionary throw ArgumentNullException.
        /// </summary>
        public ITheme CurrentTheme => GetTheme(CurrentThemeName);

        /// <summary>
        /// Имя текущей темы. Если тема ещё не загружена, она загружается из файла.
        /// </summary>
        public string CurrentThemeName
        {
            get { return _currentThemeName; }
            set
            {
                Guard.ArgumentNotNull(value, nameof(CurrentThemeName));

                if (_themes.TryGetValue(value, out Theme theme))
                {
                    _currentThemeName = value;
                }
                else
                {
                    //was not load theme
                    //try to load theme
                    var loadedThemeName = loadTheme(value);
                    // On failure the current name and the global font ratio stay unchanged.
                    if (loadedThemeName == null)
                    {
                        Log.Warn($"Theme not loaded: '{value}'");
                        return;
                    }
                    // After a fallback this is "Default": setting "Blue" with Blue.thm missing and
                    // Default.thm present makes CurrentThemeName "Default".
                    _currentThemeName = loadedThemeName;
                }
                // Runs for both branches, so reselecting an already loaded theme also reapplies
                // its font ratio.
                FontHelper.GlobalFontRatio = CurrentTheme.GlobalFontRatio;
            }
        }

        /// <summary>
        /// Применение темы к контролу.
        /// </summary>
        public void Apply(object control)
        {
            // The theme is looked up on every call, so a theme replaced by a later file load is
            // used without any other change.
            if (!_themes.TryGetValue(CurrentThemeName, out Theme theme))
            {
                Log.Warn($"Theme not found: '{CurrentThemeName}'");
                return;
            }
            theme.Apply(control, true);
        }

        /// <summary> В случае неуспеха возвращает null
        /// </summary>
        public Theme GetTheme(string themeName)
        {
            _themes.TryGetValue(themeName, out Theme theme);
            return theme;
        }

        public IList<string> QueryAllThemes()
        {
            // A copy of the keys, so it neither changes the dictionary nor follows later loads.
            return new List<string>(_themes.Keys);
        }

        #endregion

        #region fields

        /// <summary>
        /// Default string comparison is case-sensitive, so "Dark" and "dark" are separate themes
        /// and separate files.
        /// </summary>
        private readonly IDictionary<string, Theme> _themes = new Dictionary<string, Theme>();

        private string _currentThemeName;

        /// <summary>
        /// Used both as the group of newly added themes and as the name of the fallback theme file.
        /// </summary>
        private const string DEFAULT_GROUP = "Default";

        #endregion

    }
}
