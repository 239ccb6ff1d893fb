/*
 * Edits installer-generation files: one method strips matching elements from XML files and saves
 * them, and the other appends the utils list to the map file. Both paths are relative to the
 * current working directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DRAREREX.Framework.Utility
{
    // 客户端包含的三方dll需要是DLL中的第一个依赖，否则导致解压失败，
    // 为了客户端维护方便，使用wix脚本自动更新package dll依赖的逻辑交给client builder执行，
    // 具体有两个步骤：
    // 1. RemoveUtilityDependenciesIfNeeded： 遍历target里面xml文件，移除文件(wix-files-utils.qcsv)中的dll。
    // 2. AddUtilsIfNeeded：追加文件(wix-files-utils.qcsv)到文件(wix-files-map.qcsv)中。
    // 这样打包DLL时会首先这些三方dll，wix脚本会自动打包到前面。
    
    public static class WixUtility
    {
        private static string WIX_FILES_PATH = @"WixAutogen\wix-files-map.qcsv";
        private static string WIX_UTILS_FILES_PATH  = @"WixAutogen\wix-files-utils.qcsv";
        
        public static void RemoveUtilityDependenciesIfNeeded(IEnumerable<string> files, IEnumerable<string> attributes)
        {
            foreach (var file in files)
            {
                var doc = XDocument.Load(file);
                // An element matches when any of its attributes has a value exactly equal to one
                // of the given strings; ToList collects the matches before any removal changes the
                // tree.
                var assemblies = doc.Descendants()
                    .Where(e => e.Attributes().Any(v => attributes.Contains(v.Value)))
                    .ToList();
                if (assemblies.Any())
                {
                    assemblies.ForEach(t => t.Remove());
                    doc.Save(file);
                }
            }
        }


        public static void AddUtilsIfNeeded()
        {
            using var writer = new StreamWriter(WIX_FILES_PATH, append: true);
            using var file = new StreamReader(WIX_UTILS_FILES_PATH);
            // The leading WriteLine keeps the first copied line from joining the map file's last
            // line when that line has no terminator.
            writer.WriteLine();
            string ln;
            while ((ln = file.ReadLine()) != null)
            {
                writer.WriteLine(ln);
            }
        }
    }
}
