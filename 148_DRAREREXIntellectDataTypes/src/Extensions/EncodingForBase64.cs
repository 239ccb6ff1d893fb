/*
 * Converts text to and from Base64 through a chosen Encoding, and tests string collections for
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class EncodingForBase64
    {
        /// <summary>
        /// A null input returns null. The encoding decides the bytes, so the same text gives
        /// different Base64 under UTF-8 and UTF-16.
        /// </summary>
        public static string EncodeBase64(this Encoding encoding, string text)
        {
            if (text == null)
            {
                return null;
            }

            byte[] textAsBytes = encoding.GetBytes(text);
            return Convert.ToBase64String(textAsBytes);
        }

        public static string DecodeBase64(this Encoding encoding, string encodedText)
        {
            if (encodedText == null)
            {
                return null;
            }

            // Convert.FromBase64String throws FormatException on invalid input. The bytes must be
            // decoded with the same encoding that produced them.
            byte[] textAsBytes = Convert.FromBase64String(encodedText);
            return encoding.GetString(textAsBytes);
        }

        /// <summary>
        /// Returns true when at least one element of values occurs in source. An empty values
        /// sequence gives false.
        /// </summary>
        public static bool ContainsAny(this string[] source, IEnumerable<string> values)
        {
            return values.Any(value => source.Contains(value));
        }

        public static bool ContainsAny(this IEnumerable<string> source, IEnumerable<string> values)
        {
            return values.Any(value => source.Contains(value));
        }
    }
}
