/*
 * Lenient string conversions to double, DateTime, int and bool. Apart from ConvertToDouble,
 * failures map to a default value instead of an exception.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class ExtensionString
    {
        public static double ConvertToDouble(this string s)
        {
            // The current culture's currency decimal separator is used in place of the number
            // separator.
            char decimalSymbol = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];
            double res = 0;
            try
            {
                // A null string returns 0. Without a comma, the string is parsed invariantly, so
                // "2.5" gives 2.5. With a comma, every dot and comma becomes the culture separator
                // before a culture parse, so "1,5" under a comma culture gives 1.5.
                if (s != null)
                    if (!s.Contains(","))
                        res = double.Parse(s, CultureInfo.InvariantCulture);
                    else
                        res = Convert.ToDouble(s.Replace(".", decimalSymbol.ToString()).Replace(",", decimalSymbol.ToString()));
            }
            catch (Exception)
            {
                try
                {
                    res = Convert.ToDouble(s);
                }
                catch
                {
                    try
                    {
                        // As a last attempt, commas and dots are swapped through a ";"
                        // placeholder, so "1.5" becomes "1,5". If this also fails, a plain
                        // Exception is thrown.
                        res = Convert.ToDouble(s.Replace(",", ";").Replace(".", ",").Replace(";", "."));
                    }
                    catch
                    {
                        throw new Exception("Wrong string-to-double format");
                    }
                }
            }
            return res;
        }

        public static DateTime? ConvertToDateTime(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }

            DateTime resTime;
            // The culture is picked by separator: de-DE by default, ru-RU when a dot is present,
            // and fr-FR when a slash is present. The slash check comes last, so it wins when both
            // appear. Empty or unparseable input gives null.
            var culture = "de-DE";
            if (s.Contains("."))
            {
                culture = "ru-RU";
            }

            if (s.Contains("/"))
            {
                culture = "fr-FR";
            }

            if (DateTime.TryParse(s, new CultureInfo(culture), DateTimeStyles.None, out resTime))
            {
                return resTime;
            }

            return null;
        }

        /// <summary>
        /// Any failure, including null, non-digits or overflow, returns 0.
        /// </summary>
        public static int ConvertToInt(this string s)
        {
            try
            {
                return int.Parse(s, CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Only "true" or "false", in any letter case and with surrounding whitespace, parse.
        /// Anything else returns false.
        /// </summary>
        public static bool ConvertToBool(this string s)
        {
            try
            {
                return bool.Parse(s);
            }
            catch
            {
                return false;
            }
        }
    }
}
