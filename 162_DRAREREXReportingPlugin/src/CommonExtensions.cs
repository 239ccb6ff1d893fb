/*
 * Reflection helpers read a member's display name, description or any single attribute, falling
 * back to the member's own name. A lazy per-item action runs over sequences, and images are turned
 * into readable streams. SemiNumericComparer orders strings that mix whole numbers with text
 * carrying numeric suffixes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Reporting.Plugin
{
    public static class CommonExtensions
    {
        /// <summary>
        /// Precedence is DisplayAttribute.GetName, then DisplayNameAttribute, then the plain member
        /// name.
        /// </summary>
        public static string getDisplayName(this MemberInfo memberInfo)
        {
            var display = Attribute.GetCustomAttribute(memberInfo,
                                                       typeof (DisplayAttribute)) as DisplayAttribute;

            if (display != null)
            {
                return display.GetName();
            }

            var displayName = Attribute.GetCustomAttribute(memberInfo,
                                                           typeof (DisplayNameAttribute)) as
                              DisplayNameAttribute;
            if (displayName == null)
            {
                return memberInfo.Name;
            }


            return displayName.DisplayName;
        }

        public static string getDescription(this MemberInfo memberInfo)
        {
            var descriptionAttribute = Attribute.GetCustomAttribute(memberInfo,
                typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (descriptionAttribute == null)
            {
                // The fallback is the member name, not an empty string.
                return memberInfo.Name;
            }
            return descriptionAttribute.Description;
        }

        public static T GetAttribute<T>(this MemberInfo memberInfo) where T : Attribute
        {
            // Returns null when the attribute is absent; Attribute.GetCustomAttribute throws
            // AmbiguousMatchException when more than one instance is applied.
            return Attribute.GetCustomAttribute(memberInfo, typeof(T)) as T;
        }

        public static IEnumerable<T> Process<T>(this IEnumerable<T> self, Action<T> action)
        {
            // The action runs lazily, only while the result is enumerated, and again on every
            // enumeration; an unenumerated result never runs it.
            return self.Select(item => {
                action(item);
                return item;
            });
        }

        public static System.IO.Stream ToStream(this Image image, ImageFormat formaw)
        {
            var stream = new System.IO.MemoryStream();
            image.Save(stream, formaw);
            // Rewinds so the reader starts at the first byte; the caller owns and disposes the
            // stream.
            stream.Position = 0;

            return stream;
        }
        /// <summary>
        /// Semi-numeric comparer for comparing strings that may or may not have numeric values.
        /// Whole numbers come first and are compared by value. Other strings are split into
        /// the part before a trailing integer and the integer itself; when the prefixes match,
        /// the trailing numbers decide the order. Otherwise strings are compared ignoring case.
        /// </summary>
        public class SemiNumericComparer : IComparer<string>
        {
            public int Compare(string s1, string s2)
            {
                int num1;
                int num2;
                var isNum1 = IsNumeric(s1, out num1);
                var isNum2 = IsNumeric(s2, out num2);

                // Both are valid numbers
                if (isNum1 && isNum2)
                {
                    // Two whole numbers compare by value, so "9" sorts before "10"; below, any
                    // whole number sorts before any non-number.
                    return num1 - num2;
                }
                if (isNum1)
                {
                    return -1;
                }
                if (isNum2)
                {
                    return 1;
                }

                // With no trailing digits the failed match has Index 0 and Length 0, so Remove
                // leaves the string unchanged.
                var m1 = Regex.Match(s1, @"\d+$");
                var m2 = Regex.Match(s2, @"\d+$");
                var s1Prefix = s1.Remove(m1.Index, m1.Length);
                var s2Prefix = s2.Remove(m2.Index, m2.Length);

                // Prefixes are compared case-sensitively here. For example, "Cam2" and "Cam10"
                // share the prefix "Cam", and "Cam" sorts before "Cam5".
                if (s1Prefix == s2Prefix)
                {
                    if (m1.Success && m2.Success)
                    {
                        var d1 = m1.Value.TrimStart('0');
                        var d2 = m2.Value.TrimStart('0');
                        // Leading zeros are stripped, and a shorter digit run is the smaller
                        // number, so no integer parse can overflow. "2" vs "10" gives length 1 <
                        // 2, and "007" equals "7".
                        return d1.Length != d2.Length ? d1.Length.CompareTo(d2.Length) : String.CompareOrdinal(d1, d2);
                    }
                    if (m1.Success)
                    {
                        return 1;
                    }
                    if (m2.Success)
                    {
                        return -1;
                    }
                }

                // Different prefixes fall back to a culture-aware, case-insensitive comparison of
                // the whole strings.
                return String.Compare(s1, s2, true); // true => ignore case
            }
            /// <summary>
            /// Determines whether a string is an integer and returns the parsed value.
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool IsNumeric(String value, out int result)
            {
                // int.TryParse with default styles also accepts a leading sign and surrounding
                // whitespace, so "-5" and " 12" count as numbers.
                return int.TryParse(value, out result);
            }
        }
    }

    
}
