/*
 * Prepares inputs for the MMSS exporter: it unwraps cameras, builds exporter contexts and
 * settings, converts mask polygons into exporter vertices, and resolves a drawing font to a font
 * file, face name and family index. The font lookup has two paths. MakeFontInfo reads the Windows
 * fonts registry key, which the shared static field opens once. MakeLinuxFontInfo parses the
 * output of the fc-list tool instead. Both paths start from a fallback FontInfo and overwrite it
 * when a matching family is found inside a candidate file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Norvivio.Bl.Recognition;
using Norvivio.Bl;
using garvito.ru.MMSS.Export;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.BusinessLayer.NblServices.Helpers;
using System.Reflection;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.Common.Archive;
using DRAREREX.BusinessLayer.Recognition.Search;
using garvito.ngp.BusinessLayer;
using System.Xml.Linq;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Drawing;
using System.Drawing.Text;

using Relay.Threading;
using Relay.Threading.Payload;
using DRAREREX.Framework.UI.Contracts.LocalizableResources.Enumerations;
using DRAREREX.Framework.System.LocalizableResources.Domain.Structures;
using DRAREREX.Framework.UI.Contracts.LocalizableResources;
using DRAREREX.Framework.UI.Utility.Monitoring.Structures;
using Norvivio.Bl.Utility;
using garvito.ngp.common;
using garvito.ngp.common.SearchTasks;
using garvito.ngp.common.SearchTasks.MetaArchive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using Norvivio.Bl.Domain;
using SearchTasks = garvito.ngp.common.SearchTasks.MetaArchive.SearchTasks;
using Exporter = garvito.ru.MMSS.Export.Exporter;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// Helper static class to prepare export options to PassToMM
    /// </summary>
    public static class ExportSettingsHelper
    {
        #region HELPER
        private static Norvivio.Bl.Domain.Camera CastToNativeBLCamera(garvito.ngp.BusinessLayer.IVideoComponent camera)
        {
            // The type test below also rejects a null camera, because null is never a CameraImpl,
            // so callers get an ApplicationException rather than a null NBLCamera.
            var cam = camera as CameraImpl;
            if (!(camera is CameraImpl))
                throw new ApplicationException("Can't cast provided object to LegacyComponentsImpl.CameraImpl!");
            return cam.NBLCamera;
        }
        #endregion
        #region Exporter build Contexts

        /// <summary>
        /// The list is converted with ToArray, so callers receive a zero-length array rather than
        /// null.
        /// </summary>
        public static MMContext[] MakeContexts(IDictionary<IVideoComponent, IArchiveDataSource> sources, IDictionary<string, object> options)
        {
            var contexts = new List<MMContext>();
            return contexts.ToArray();
        }

        public static MMContext[] MakeContexts(IList<garvito.ngp.BusinessLayer.ExportContext> contexts)
        {
            var MMSSContexts = new List<MMContext>();
            return MMSSContexts.ToArray();
        }

        public static MMContext[] MakeContexts(garvito.ngp.BusinessLayer.IVideoComponent camera, string archive, IDictionary<string, object> options)
        {
            var contexts = new List<MMContext>();
            return contexts.ToArray();
        }

        public static MMContext[] MakeContexts(garvito.ngp.BusinessLayer.IVideoComponent camera, string[] archives, IDictionary<string, object> options)
        {
            var contexts = new List<MMContext>();
            return contexts.ToArray();
        }

        public static Setting[] ExtractContextSettings(IDictionary<string, object> options)
        {
            return new Setting[]{};
        }
        #endregion
        #region Exporter build Settings
        public static Setting[] ExtractCommonSettings(IDictionary<string, object> options)
        {
            var settings = new List<Setting>();
            return settings.ToArray();
        }

        private static Vertex[][] MakeMaskSpace(IEnumerable<PointF[]> poligons)
        {
            // Copying into a List enumerates the sequence once and gives indexed access; a null
            // sequence makes the List constructor throw.
            var p = new List<PointF[]>(poligons);
            var space = new Vertex[p.Count][];
            // The jagged result keeps polygon and point order, so two polygons of 3 and 4 points
            // give an array of length 2 holding 3 and 4 vertices, and an empty input gives an
            // empty array.
            for (int poligonIndex = 0; poligonIndex < p.Count; poligonIndex++)
            {
                space[poligonIndex] = new Vertex[p[poligonIndex].Length];
                for (int dotIndex = 0; dotIndex < p[poligonIndex].Length; dotIndex++)
                    space[poligonIndex][dotIndex] = new Vertex(p[poligonIndex][dotIndex].X, p[poligonIndex][dotIndex].Y); 
            }               
            return space;
        }

        /// <summary>
        /// Opened once for the type's lifetime and shared by all calls. The fonts registry exists
        /// only on Windows, so elsewhere this stays null.
        /// </summary>
        private static Microsoft.Win32.RegistryKey FONTS_REG_KEY = !PortabilityUtils.IsRunUnderUnix ? Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Fonts") : null;
        static FontInfo MakeLinuxFontInfo(global::System.Drawing.Font font)
        {
            FontInfo info;
            // These fallback values, a font file next to the entry assembly, stay in place when no
            // fc-list entry matches; size and style always come from the requested font.
            info.Path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "/PTC55F.ttf";
            info.Face = "hooge 05_55 Cyr2";
            info.Index = 0;
            info.Size = font.Size;
            info.Style = (Int32)font.Style;
            Process process = Process.Start(new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Normal,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                FileName = "fc-list",
                Arguments = "",
                Verb = "",
            });
            // Reading all of standard output before WaitForExit keeps a full redirected pipe from
            // blocking the child process while this thread waits for it.
            String output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // FontStyle uses the flags Bold=1, Italic=2, Underline=4 and Strikeout=8, so XOR with
            // 0x0F flips every flag, e.g. Bold (1) becomes 14 (Italic|Underline|Strikeout) and
            // Regular (0) becomes 15.
            var invStyle = (FontStyle)(((byte)font.Style) ^ 0x0F);
            // Family names are compared in the en-US culture on both sides, so a localized family
            // name cannot cause a mismatch.
            int lcid = LocalizationManager.EnglishUSCulture.LCID;
            foreach(String line in output.Split('\n'))
            {
                // An fc-list line is split on colons: the first part must be an existing file
                // path, and the second must contain the font name.
                var pair = line.Split(':');
                if(pair.Length >= 2 && pair[1].Contains(font.Name) && File.Exists(pair[0]))
                {
                    using (var privateFontCollection = new PrivateFontCollection())
                    {
                        privateFontCollection.AddFontFile(pair[0]);
                        for (int fontIndex = 0; fontIndex < privateFontCollection.Families.Length; fontIndex++)
                        {
                            // Each family in the file is loaded privately and must match the
                            // requested family name and support the requested style.
                            if (privateFontCollection.Families[fontIndex].GetName(lcid) == font.FontFamily.GetName(lcid) &&
                                privateFontCollection.Families[fontIndex].IsStyleAvailable(font.Style))
                            {
                                info.Path = pair[0];
                                info.Face = font.Name;
                                info.Index = fontIndex;
                                // A family that lacks the inverted style is taken at once.
                                // Otherwise the match is only recorded and scanning continues, so
                                // a later match overwrites it.
                                if (!privateFontCollection.Families[fontIndex].IsStyleAvailable(invStyle))
                                    return info;
                            }
                        }
                    }
                }
            }
            // Reached when no family satisfied the early return: this is the last recorded match,
            // or the fallback values if nothing matched.
            return info;
        }
        static FontInfo MakeFontInfo(global::System.Drawing.Font font)
        {
            String fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            FontInfo info;
            // Arial in the system fonts folder is the fallback when no registry entry yields a
            // matching family.
            info.Path = Path.Combine(fontsFolder, "arial.ttf");
            info.Face = "Arial";
            info.Index = 0;
            info.Size = font.Size;
            info.Style = (Int32)font.Style;
            var invStyle = (FontStyle)(((byte)font.Style) ^ 0x0F);
            int lcid = LocalizationManager.EnglishUSCulture.LCID;
            foreach (String valueName in FONTS_REG_KEY.GetValueNames())
            {
                // Registry value names must contain both the en-US family name and the
                // "(TrueType)" marker. The value data is then joined to the fonts folder to form
                // the file path.
                if (valueName.Contains(font.FontFamily.GetName(lcid)) && valueName.Contains("(TrueType)"))
                {
                    String fileName = (String)FONTS_REG_KEY.GetValue(valueName);
                    if (!String.IsNullOrEmpty(fileName))
                    {
                        String filePath = Path.Combine(fontsFolder, fileName);
                        if (File.Exists(filePath))
                        {
                            // The collection is disposed after each file, so only the path, face
                            // name and index copied into info outlive it.
                            using (var privateFontCollection = new PrivateFontCollection())
                            {
                                privateFontCollection.AddFontFile(filePath);
                                for (int fontIndex = 0; fontIndex < privateFontCollection.Families.Length; fontIndex++)
                                {
                                    if (privateFontCollection.Families[fontIndex].GetName(lcid) == font.FontFamily.GetName(lcid) &&
                                        privateFontCollection.Families[fontIndex].IsStyleAvailable(font.Style))
                                    {
                                        info.Path = filePath;
                                        info.Face = font.Name;
                                        info.Index = fontIndex;
                                        // This uses the same rule as the Linux path: a family
                                        // without the inverted style ends the search, and any
                                        // other match stays provisional.
                                        if (!privateFontCollection.Families[fontIndex].IsStyleAvailable(invStyle))
                                            return info;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The result is the last provisional match, or Arial with the requested size and
            // style.
            return info;
        }
        #endregion
    }
}
