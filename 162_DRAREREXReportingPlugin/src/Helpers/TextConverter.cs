namespace DRAREREX.Utility.Settings
{
    public static class TextConverter
    {
        /// <summary>
        /// Writes a Latin digit as its Arabic-Indic digit ('0'..'9' to U+0660..U+0669), the script numbers are stored
        /// in under an Arabic or Persian interface; any other character stays as it is.
        /// </summary>
        public static char toArabic(char c)
        {
            return c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c;
        }
    }
}
