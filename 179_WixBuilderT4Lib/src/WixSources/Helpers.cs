/*
 * Converts file-system paths and WiX names into dotted WiX ids, splits ids back into elements,
 * resolves source paths and expands $(var.…) and $(env.…) references. Id conversion first swaps
 * each preprocessor reference for a numbered $N_ placeholder, then rewrites or splits the rest,
 * then restores the references by index. This keeps any characters and dots inside a reference
 * untouched. Paths are taken relative to the current working directory, and directory lookups walk
 * a TreeOrderNavigator of WixDirectory items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using WixBuilderT4Lib.BuildProperties;

namespace WixBuilderT4Lib.WixSources
{
    public static class Helpers
    {
        private const string NameNestingElementsSeparator = ".";

        /// <summary>
        /// Matches each run of characters that are neither word characters nor $, and any $ not
        /// followed by digits, so only $N_ placeholders keep their dollar sign.
        /// </summary>
        private static readonly Regex FileSystemNameCharsToUnderscoreRegex = new Regex(
            @"[^\w\$]+|\$(?!\d+)",
            RegexOptions.Compiled);

        /// <summary>
        /// Matches $(env.X), $(sys.X) or $(var.X). The Name group may be absent, in which case its
        /// value is empty.
        /// </summary>
        private static readonly Regex WixPreprocVarRegex = new Regex(
            @"\$\((?<Group>env|sys|var)\.(?<Name>[^()]+)?\)",
            RegexOptions.Compiled);

        private static readonly Regex WixPreprocVarPlaceholderRegex = new Regex(
            @"\$(?<PlaceholderId>\d+)_",
            RegexOptions.Compiled);

        private const char Underscore = '_';

        private static readonly char[] DirSeparators = new[]
            {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar};

        private const string CurrentDirPath = ".";

        public static string PathElementToWxsId(string fsName)
        {
            // Example: "$(var.Out)-x" becomes "$0_-x", then "$0__x", then "$(var.Out)_x". The dash
            // turns into an underscore while the reference is restored as written.
            WixVariablesToPlaceholders(fsName, out var outStr, out var placeholderSubstitutions);
            var underscoreName = FileSystemNameCharsToUnderscoreRegex.Replace(outStr, Underscore.ToString());
            return PlaceholdersToWixVariables(underscoreName, placeholderSubstitutions);
        }

        public static string[] SplitIdToNestingElements(string id)
        {
            WixVariablesToPlaceholders(id, out var truncatedId, out var placeholderSubstitutions);
            // Dots inside a reference are hidden by the placeholders, so "A.$(var.B).C" splits
            // into A, $(var.B) and C. Empty entries from doubled dots are dropped.
            var splittedTruncatedId = truncatedId.Split(
                new[] {NameNestingElementsSeparator},
                StringSplitOptions.RemoveEmptyEntries);
            var resIdEnum = splittedTruncatedId.Select(e => PlaceholdersToWixVariables(e, placeholderSubstitutions));
            return resIdEnum.ToArray();
        }

        public static string JoinNestingElementsToId(params string[] nameElements)
        {
            // Null and empty elements are skipped, so no doubled or leading dots appear.
            return string.Join(NameNestingElementsSeparator, nameElements.Where(e => !string.IsNullOrEmpty(e)));
        }

        public static string GetBaseId(string id)
        {
            var idElements = SplitIdToNestingElements(id);
            // Drops the last element: "A.B.C" gives "A.B", and a single element gives an empty
            // string, which callers treat as the top.
            return JoinNestingElementsToId(idElements.Reverse().Skip(1).Reverse().ToArray());
        }

        public static string PathToId(string path)
        {
            var wxsFileSystemCompatiblePath = SplitPath(path).Select(PathElementToWxsId);
            // Example: "bin/x-y" under the working directory gives "bin.x_y".
            return JoinNestingElementsToId(wxsFileSystemCompatiblePath.ToArray());
        }

        public static string[] SplitPath(string path)
        {
            try
            {
                // Both paths are normalised, so the prefix test compares like with like. A null or
                // empty path resolves to the working directory and yields an empty array.
                var baseFullPath = Path.GetFullPath(CurrentDirPath);
                var fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? CurrentDirPath : path);
                // Paths outside the working directory are rejected, and any failure in this block
                // is rethrown with the path appended.
                if (!fullPath.StartsWith(baseFullPath))
                    throw new Exception($"baseFullPath='{baseFullPath}' fullPath='{fullPath}'");
                var relPath = fullPath.Substring(baseFullPath.Length);
                return relPath.Trim(DirSeparators).Split(DirSeparators, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception epath)
            {
                throw new Exception("Err: " + epath.Message + "; path='" + path + "'");
            }
        }

        public static string GetBaseRelPath(string relPath)
        {
            var relPathElements = SplitPath(relPath).ToArray();
            // Null means the path is the working directory itself. A one-element path gives an
            // empty string, which is still a level, so "a/b" gives "a", then "a" gives "", then
            // null.
            return relPathElements.Length == 0
                ? null
                : string.Join(
                    Path.DirectorySeparatorChar.ToString(),
                    relPathElements.Reverse().Skip(1).Reverse().ToArray());
        }


        public static string GetTargetPathRelativeToDirId(WixFile file, string rootDirId, TreeOrderNavigator<WixDirectory> dirTree)
        {
            // The walk starts at the file's directory and prepends directory names until it
            // reaches the requested directory. It throws if the next parent is the tree root.
            var rootDir = dirTree.GetPlainList().FirstOrDefault(d => d.Id == rootDirId);
            if (object.Equals(rootDir, null))
            {
                throw new Exception($"Directory '{ rootDirId }' not found.");
            }
            var targetPath = file.FileName;
            var parentDir = file.Directory;
            while (true)
            {
                if (parentDir == rootDir)
                    return targetPath;
                if (dirTree.GetParentOf(parentDir) == dirTree.RootItem)
                    throw new Exception($"Directory '{ rootDirId }' is not an ancetor for the file '{ file.FileSource }'.");
                // Example: for f.txt in directory a/b/c with root a/b, c is prepended to give
                // c/f.txt (with the platform separator), then b matches and that path is returned.
                targetPath = Path.Combine(parentDir.Name, targetPath);
                parentDir = dirTree.GetParentOf(parentDir);
            }
        }

        public static string GetAbsSourcePath(this WixFile file, PropertiesContext propertiesContext)
        {
            // Variables are expanded before the rooted test, so a reference that expands to an
            // absolute path is used as is. Any other path is taken relative to the project
            // directory.
            var clearFileSrc = ProcessWixVariables(file.FileSource, propertiesContext);
            var absUnnormSrcPath = Path.IsPathRooted(clearFileSrc)
                ? clearFileSrc
                : Path.Combine(propertiesContext.GetProjectDir(), clearFileSrc);
            try
            {
                return Path.GetFullPath(absUnnormSrcPath);
            }
            catch (Exception)
            {
                throw new Exception($"Wrong absSrcPath='{absUnnormSrcPath}'");
            }
        }

        public static string ProcessWixVariables(this string str, PropertiesContext propertiesContext)
        {
            return ExpandVariables(str);

            string ExpandVariables(string inStr)
            {
                // A null string throws, with every property name and value in the context listed
                // in the message.
                return inStr == null
                    ? throw new Exception(
                        "(inStr == null)" + Environment.NewLine +
                        $"str='{str}'" + Environment.NewLine +
                        "propertiesContext={" + Environment.NewLine +
                        $"{string.Join(Environment.NewLine, propertiesContext.Select(p => $"    '{p.PropertyName}': '{p.StrValue}'"))}" +
                        Environment.NewLine + "}")
                    : WixPreprocVarRegex.Replace(inStr, match =>
                    {
                        var group = match.Groups["Group"].Value;
                        var name = match.Groups["Name"].Value;
                        var strVal = group switch
                        {
                            "var" => propertiesContext.TryGetValue(name, out var resProperty) ? resProperty.StrValue : throw new Exception($"Property '{name}' not found."),
                            "env" => Environment.GetEnvironmentVariable(name) ?? throw new Exception($"Environment variable '{name}' not found."),
                            _ => throw new Exception($"Wix variable type is '{group}'.")
                        };

                        // The substituted value is expanded again, so a value that itself contains
                        // $(var.…) or $(env.…) is resolved fully. $(sys.…) and unknown names
                        // throw.
                        return ExpandVariables(strVal);
                    });
            }
        }

        private static void WixVariablesToPlaceholders(
            string inStr,
            out string outStr,
            out string[] placeholderSubstitutions)
        {
            var ps = new List<string>();
            outStr = WixPreprocVarRegex.Replace(inStr, match =>
            {
                ps.Add(match.Value);
                // The index is the reference's position in ps, which PlaceholdersToWixVariables
                // uses to put the original text back.
                return $"${ (ps.Count - 1) }_";
            });
            placeholderSubstitutions = ps.ToArray();
        }

        private static string PlaceholdersToWixVariables(string inStr, IReadOnlyList<string> placeholderSubstitutions)
        {
            return WixPreprocVarPlaceholderRegex.Replace(inStr, match =>
                placeholderSubstitutions[int.Parse(match.Groups["PlaceholderId"].Value)]);
        }
    }

    static class LinqExtension
    {
        public static IEnumerable<XNode> InsertEmptyLines(this IEnumerable<XNode> iEnumerable)
        {
            // Every node, the last included, is followed by the empty-line marker comment.
            // WDocument.ToString later removes lines holding only that marker.
            return iEnumerable.SelectMany(item => new[] {item, WDocument.XEmptyLine});
        }

        public static IEnumerable<IProperty> SkipWixPredefinedVariables(this IEnumerable<IProperty> properties)
        {
            return properties.Where(p => !WixVariable.WixPredefinedVariables.Contains(p.PropertyName));
        }
    }
}
