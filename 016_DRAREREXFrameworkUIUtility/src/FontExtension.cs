/*
 * Picks a font family name for the user interface. On Windows it walks WPF's system font families
 * and returns the first family with a face name for the current UI culture's language, or null
 * when none has one. Under Unix it ignores the culture and returns the WinForms default font name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Utility
{
    public static class FontExtension
    {
        public static ThemeFontRatio GlobalFontRatio;

        public static string GetCurrentLanguageFont()
        {
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                // FirstOrDefault makes the result depend on the order in which
                // Fonts.SystemFontFamilies enumerates the families.
                return GetCurrentLanguageFontsUsingPresentationCore().FirstOrDefault();
            }
            //For UNIX run, we ignore the current locale.
            return SystemFonts.DefaultFont.Name;
        }

        private static List<string> GetCurrentLanguageFontsUsingPresentationCore()
        {
            var currentLanguageFonts = new List<string>();

            var xLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name);
            foreach (System.Windows.Media.FontFamily fontFamily in Fonts.SystemFontFamilies)
            {
                var typefaceCollection = fontFamily.GetTypefaces();
                var fontName = fontFamily.Source;

                foreach (Typeface typeface in typefaceCollection)
                {
                    foreach (var item in typeface.FaceNames)
                    {
                        // A family has several typefaces that usually repeat the same language
                        // key, so the Contains check keeps each family name in the list only once.
                        if (item.Key == xLanguage && !currentLanguageFonts.Contains(fontName))
                        {
                            currentLanguageFonts.Add(fontName);
                        }
                    }
                }
            }

            return currentLanguageFonts;
        }
    }
}
