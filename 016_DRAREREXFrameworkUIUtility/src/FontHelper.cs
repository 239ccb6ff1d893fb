/*
 * Finds fonts and their raw file bytes for the current platform. GetCurrentLanguageFont picks a
 * font name suited to the UI culture, using the default System.Drawing font on Unix and WPF system
 * font families elsewhere. The two TryGet methods look up the file behind a System.Drawing Font,
 * through the Windows fonts registry key or the output of fc-list. Each confirms the match by
 * loading the file into a PrivateFontCollection and checking family name and style. They return
 * the whole file and the index of the matching family in it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Utility
{
    public static class FontHelper
    {
        public static Theme.ThemeFontRatio GlobalFontRatio;

        public static string GetCurrentLanguageFont()
        {
            if(PortabilityUtils.IsRunUnderUnix){

                return SystemFonts.DefaultFont.Name;
            }
            // Returns null when no installed family has a face name in the current UI language.
            return GetCurrentLanguageFontsUsingPresentationCore().FirstOrDefault();
        }

        /// <summary>
        /// Collects family sources in system enumeration order, adding each at most once. A family
        /// qualifies when any of its typefaces has a face name keyed by the current UI culture's
        /// XmlLanguage.
        /// </summary>
        private static List<string> GetCurrentLanguageFontsUsingPresentationCore()
        {
            var fonts = new List<string>();
            var currentUiCulture = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name);

            foreach (var font in Fonts.SystemFontFamilies)
            {
                var typefaces = font.GetTypefaces();
                var fontFamilyFamilyName = font.Source;
                foreach (var typeface in typefaces)
                {
                    foreach (var faceNameKeyValue in typeface.FaceNames)
                    {
                        if (faceNameKeyValue.Key == currentUiCulture && !fonts.Contains(fontFamilyFamilyName))
                        {
                            fonts.Add(fontFamilyFamilyName);
                        }
                    }
                }
            }

            return fonts;
        }

        /// <summary>
        /// Opened once when the class is initialised. Its value names are display names such as
        /// "Family (TrueType)" and its values are font file names.
        /// </summary>
        private static readonly RegistryKey _registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts");

        /// <summary>
        /// Returns false with null data and index 0 for a null font or when no registry entry leads
        /// to a file containing the font's family in the requested style. Otherwise it returns the
        /// first match.
        /// </summary>
        public static bool TryGetWindowsFontData(Font font, out byte[] data, out int index)
        {
            data = null;
            index = 0;
            if (font == null)
                return false;

            var windowsFontsPath = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // Family names are compared in their English form so that localized names still line
            // up with the registry entries.
            var lcid = new CultureInfo("en-US").LCID;

            foreach (var fontKeyName in _registryKey.GetValueNames())
            {
                // This substring test can also hit similarly named families, so the exact name is
                // checked again after loading the file.
                if (fontKeyName.Contains(font.FontFamily.GetName(lcid)) && fontKeyName.Contains("(TrueType)"))
                {
                    var fontFileNameInRegistry = (string)_registryKey.GetValue(fontKeyName);

                    if (!string.IsNullOrEmpty(fontFileNameInRegistry))
                    {
                        // The registry value is usually a bare file name resolved against the
                        // fonts folder. Path.Combine keeps a rooted value as it is.
                        var fontFileInFolder = Path.Combine(windowsFontsPath, fontFileNameInRegistry);
                        if (File.Exists(fontFileInFolder))
                        {
                            using (PrivateFontCollection fontCollection = new PrivateFontCollection())
                            {
                                fontCollection.AddFontFile(fontFileInFolder);
                                for (var i = 0; i < fontCollection.Families.Length; i++)
                                {
                                    //  looking for .Style (Regular Italic Bold and so on) ... and .Name
                                    if (fontCollection.Families[i].GetName(lcid) == font.FontFamily.GetName(lcid) && fontCollection.Families[i].IsStyleAvailable(font.Style))
                                    {
                                        data = File.ReadAllBytes(fontFileInFolder);
                                        // A collection file can hold several families, so the
                                        // index identifies which one matched.
                                        index = i;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same contract as the Windows lookup, but candidate files come from fc-list, whose lines
        /// take the form "path: family names:style".
        /// </summary>
        public static bool TryGetLinuxFontData(Font font, out byte[] data, out int index)
        {
            data = null;
            index = 0;
            if (font == null) return false;

            var process = Process.Start(new ProcessStartInfo()
            {
                WindowStyle = ProcessWindowStyle.Normal,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                FileName = "fc-list",
                Arguments = "",
                Verb = ""
            });

            // The whole output is read before WaitForExit so the process is not blocked on a full
            // output pipe.
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            var lcid = new CultureInfo("en-US").LCID;

            var fontPaths = output.Split('\n');
            foreach (var fontPathLine in fontPaths)
            {
                var splittedFontLine = fontPathLine.Split(':');
                // Element 0 is the file path and element 1 the family list. Matching here uses
                // font.Name as a substring, and the exact English family name and style are
                // checked after loading.
                if (splittedFontLine.Length >= 2 && splittedFontLine[1].Contains(font.Name) && File.Exists(splittedFontLine[0]))
                {
                    using (var fontCollection = new PrivateFontCollection())
                    {
                        fontCollection.AddFontFile(splittedFontLine[0]);
                        for (var i = 0; i < fontCollection.Families.Length; i++)
                        {
                            //  looking for .Style (Regular Italic Bold and so on) ... and .Name
                            if (fontCollection.Families[i].GetName(lcid) == font.FontFamily.GetName(lcid) && fontCollection.Families[i].IsStyleAvailable(font.Style))
                            {
                                data = File.ReadAllBytes(splittedFontLine[0]);
                                index = i;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
