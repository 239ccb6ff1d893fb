/*
 * Turns file extensions into two kinds of filter text: anchored regular expressions that match
 * file names, and pipe-separated description and mask pairs in the form file dialogs use. Each
 * builder formats every extension and then joins the results, and no state is kept.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.Utility
{
    public static class FileFilterHelper
    {
        public const string WITHOUT_FILE_FILTER_EXPRESSION = "^$";
        public const string ALL_FILES_FILTER_EXPRESSION = "^.*$";

        const char COMMA = ',';
        const char SEMICOLON = ';';

        /// <summary>
        /// For "txt" this yields ^.*\.txt$, which matches any name ending in .txt; the extension is
        /// inserted exactly as given.
        /// </summary>
        public static string FileBrowserFilterExpression(string extension)
        {
            return string.Format("^.*\\.{0}$", extension);
        }

        public static string FileBrowserFilterExpression(IEnumerable<string> extensions)
        {
            var masks = extensions.Select(FileBrowserFilterExpression);
            return StringHelper.Join(masks, "|", true);
        }

        static string getMaskFormat(string extension)
        {
            return string.Format("*.{0}", extension);
        }

        /// <summary>
        /// Each group becomes Key (comma list)|semicolon list, and the groups are joined with |;
        /// for Images with png and jpg, that is Images (*.png, *.jpg)|*.png; *.jpg.
        /// </summary>
        public static string GetFilesFilter(Dictionary<string, string[]> extensionGroups)
        {
            var formattedFilterDescriptions = extensionGroups.Select(group =>
                string.Format("{0} ({1})|{2}", @group.Key, GetFilesMask(COMMA, @group.Value), GetFilesMask(SEMICOLON, @group.Value) ?? ""));
            return string.Join("|", formattedFilterDescriptions);
        }

        public static string GetFilterDescription(Dictionary<string, string[]> extensionGroups)
        {
            var filterDescription = extensionGroups.Select(
                group => string.Format("{0} ({1})", @group.Key, GetFilesMask(COMMA, @group.Value)));
            return string.Join("|", filterDescription);
        }

        /// <summary>
        /// A space follows the separator, so masks read "*.a, *.b"; an empty array gives an empty
        /// string.
        /// </summary>
        public static string GetFilesMask(char separator, params string[] extensions)
        {
            return string.Join(string.Format("{0} ", separator), extensions.Select(getMaskFormat));
        }

        public static string GetFilesMask(params string[] extensions)
        {
            return GetFilesMask(COMMA, extensions);
        }
    }
}
