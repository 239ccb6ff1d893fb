/*
 * Splits the stored text on semicolons or commas into trimmed items: "a; b,,c" gives a, b, c, and
 * null gives an empty array.
 */
using System;
using System.Linq;

namespace WixBuilderT4Lib.BuildProperties
{
    public class StrArrayProperty : Property
    {
        public StrArrayProperty(string propertyName, string strValue) : base(propertyName, strValue)
        {
        }


        /// <summary>
        /// Empty entries are dropped before trimming, so "a; ;b" keeps an empty middle item.
        /// </summary>
        public string[] ArrayValue => (StrValue??string.Empty).Split(ArrayItemDelimiters, StringSplitOptions.RemoveEmptyEntries)
            .Select(l => l.Trim()).ToArray();


        private static readonly char[] ArrayItemDelimiters = { ';', ',' };
    }
}
