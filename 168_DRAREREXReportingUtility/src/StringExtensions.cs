using System;

namespace DRAREREX.Reporting.Utility
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text reads as a Guid in any of the forms Guid.TryParse accepts; null gives false.
        /// </summary>
        public static bool IsValidGuid(this string value)
        {
            Guid guid;
            return Guid.TryParse(value, out guid);
        }

        /// <summary>
        /// Whether the text, surrounding blanks aside, is one mail address; null and blank give false.
        /// </summary>
        public static bool IsValidEmail(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            try
            {
                return new System.Net.Mail.MailAddress(value.Trim()).Address == value.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the text can name a folder: not blank and free of characters a path may not hold.
        /// </summary>
        public static bool IsValidPath(this string value)
        {
            return !string.IsNullOrWhiteSpace(value) && value.IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0;
        }
    }
}
