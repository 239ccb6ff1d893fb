/*
 * Provides string helpers for case-insensitive matching, enum and GUID parsing, path containment,
 * suffixing, splitting and flag parsing. IsSubPathOf calls NormalizePath, which calls WithEnding
 * to add a trailing separator before resolving the full path. WithEnding calls Right to test how
 * much of the suffix is already present. The helpers share no state.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace DRAREREX.Framework.BaseUtils.Extensions
{
    public static class StringExtensions
    {
        public static bool ContainsIgnoreCase(this string source, string search)
        {
            // A null source makes the null-conditional yield a null int?, and null >= 0 is false,
            // so the result is false instead of an exception.
            return source?.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool EqualsIgnoreCase(this string str, string value)
        {
            // The receiver is dereferenced directly, so calling this on a null string throws
            // NullReferenceException.
            return str.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool TryParseToEnum<TEnum>(this string str, out TEnum result) where TEnum : struct
        {
            var successful = Enum.TryParse(str, false, out result);
            if (successful)
            {
                // TryParse also accepts numeric text such as "42" when no member has that value;
                // IsDefined turns those results into false.
                successful = Enum.IsDefined(typeof(TEnum), result);
            }

            return successful;
        }

        public static Guid ToGuid(this string guid)
        {
            // Null or "" gives Guid.Empty; any other text must be in a format the Guid constructor
            // accepts, or it throws FormatException.
            return string.IsNullOrEmpty(guid) ? Guid.Empty : new Guid(guid);
        }

        /// <summary>
        /// Tests whether a string is null or empty
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// 判断路径是否在 基础目录👇
        /// </summary>
        public static bool IsSubPathOf(this string path, string baseDirPath)
        {
            // Null or empty input returns false here, because NormalizePath would call Replace on
            // null.
            if (path.IsNullOrEmpty() || baseDirPath.IsNullOrEmpty())
            {
                return false;
            }

            var normalizedPath = path.NormalizePath();
            var normalizedBaseDirPath = baseDirPath.NormalizePath();

            // Both sides end in a separator after normalizing, so base "C:\data" becomes
            // "C:\data\" and does not prefix "C:\database\"; a path equal to the base returns
            // true.
            return normalizedPath.StartsWith(normalizedBaseDirPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 路径标准化：统一分隔符 + 补尾部分隔符 + 转绝对路径
        /// </summary>
        public static string NormalizePath(this string path) 
        {
            // Alternate separators are converted first, so WithEnding only has to look for the
            // primary separator; on Windows, "C:/a/../b" becomes "C:\b\".
            var normalizedPath = path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return Path.GetFullPath(normalizedPath.WithEnding(Path.DirectorySeparatorChar.ToString()));
        }

        /// <summary>
        /// 给指定的字符串添加后缀
        /// </summary>
        public static string WithEnding(this string str, string ending)
        {
            if (str == null)
            {
                return ending;
            }

            var result = str;

            // Appends the last i characters of ending for i = 0, 1, ... and returns the first
            // result that ends with ending, so overlap is reused: "abc" with "cd" stops at i = 1
            // and gives "abcd".
            for (var i = 0; i <= ending.Length; i++)
            {
                var tmp = result + Right(ending, i);
                if (tmp.EndsWith(ending)) return tmp;
            }

            return result;
        }

        public static string Right(this string value, int length)
        {
            if (value == null)
            {
                throw new ArgumentNullException($"value");
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "Length is less than zero");
            }

            // A length of zero returns "", and a length at or beyond the string's length returns
            // the whole string.
            return length >= value.Length ? value : value.Substring(value.Length - length);
        }

        public static string ToStringWithLineTrim(this StringBuilder builder)
        {
            // Trim removes any mix of the newline characters from both ends, not only whole
            // newline sequences; inner line breaks remain.
            return builder.ToString().Trim(Environment.NewLine.ToCharArray());
        }

        public static string ToSingleLine(this string value)
        {
            // Only "\n" is replaced, so "a\r\nb" becomes "a\r b".
            return value?.Replace("\n", " ");
        }

        /// <summary>
        /// 标准化布尔值解析：空取默认、"0"/"1"/"true"/"false"（不区分大小写）
        /// </summary>
        public static bool ParseFlagOrDefault(this string value, bool defaultValue = false)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            // "1" and "0" must match exactly, so " 1" fails both checks and reaches bool.TryParse,
            // which rejects it and returns the default.
            if (value.Equals("1"))
            {
                return true;
            }

            if (value.Equals("0"))
            {
                return false;
            }

            // bool.TryParse ignores case, so "TRUE" and "False" parse; other words such as "yes"
            // fall back to defaultValue.
            if (!bool.TryParse(value, out var b))
            {
                return defaultValue;
            }

            return b;
        }

        /// <summary>
        /// Splits at each occurrence of the separator; empty pieces are kept unless
        /// removeEmptyEntries is set.
        /// </summary>
        public static string[] SplitBySeparator(this string value, string separator, bool removeEmptyEntries = false)
        {
            // Wraps the single separator in an array; "a,,b" split on "," gives "a", "", "b", or
            // "a", "b" when empty entries are removed.
            return value.SplitBySeparator(new[] { separator }, removeEmptyEntries);
        }

        public static string[] SplitBySeparator(this string value, string[] separators, bool removeEmptyEntries = false)
        {
            return value.Split(separators, removeEmptyEntries ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
        }
    }
}
