using System.Globalization;

namespace DRAREREX.Framework.UI.Utility
{
    public static partial class UnitsConverter
    {
        /// <summary>
        /// The number with the given count of digits after the point, in the current culture (111's older archive
        /// size row shows gigabytes with two: 1.5 gives "1.50").
        /// </summary>
        public static string FormatNumberWithPrecision(double number, int numberOfDigits)
        {
            return number.ToString("F" + numberOfDigits, CultureInfo.CurrentCulture);
        }
    }
}
