using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Comparisons of floating point values to a number of decimal digits, and small numeric helpers.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Decimal digits compared when the caller gives none.
        /// </summary>
        private const int DEFAULT_DIGITS = 5;

        /// <summary>
        /// Equal when the values differ by less than one unit of the given decimal digit, e.g.
        /// 0.1234561 and 0.1234569 with 6 digits.
        /// </summary>
        public static bool FloatEqual(this float first, float second, int digits = DEFAULT_DIGITS)
        {
            return DoubleEqual(first, second, digits);
        }

        public static bool DoubleEqual(this double first, double second, int digits = DEFAULT_DIGITS)
        {
            return Math.Abs(first - second) < Math.Pow(10, -digits);
        }

        /// <summary>
        /// 0 for values equal to the given digits, else -1 or 1 as first is less or greater.
        /// </summary>
        public static int FloatCompare(double first, double second, int digits = DEFAULT_DIGITS)
        {
            return DoubleEqual(first, second, digits) ? 0 : first.CompareTo(second);
        }

        public static int FloatCompare(this float first, float second, int digits = DEFAULT_DIGITS)
        {
            return FloatCompare((double)first, second, digits);
        }

        public static bool PointEqual(this PointF first, PointF second, int digits = DEFAULT_DIGITS)
        {
            return FloatEqual(first.X, second.X, digits) && FloatEqual(first.Y, second.Y, digits);
        }

        /// <summary>
        /// Near when neither coordinate differs by more than half the system drag rectangle, so a
        /// press and a release this close still make a click, not a drag.
        /// </summary>
        public static bool IsPointsNear(Point first, Point second)
        {
            var dragSize = System.Windows.Forms.SystemInformation.DragSize;
            return System.Math.Abs(first.X - second.X) <= dragSize.Width / 2 && System.Math.Abs(first.Y - second.Y) <= dragSize.Height / 2;
        }

        /// <summary>
        /// The value moved into [min, max].
        /// </summary>
        public static T FitToInterval<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                return min;
            }
            return value.CompareTo(max) > 0 ? max : value;
        }

        /// <summary>
        /// The nearest whole number, halves rounded up: 10.5 gives 11, 10.49 gives 10.
        /// </summary>
        public static int Round(this double value)
        {
            return (int)Math.Floor(value + 0.5);
        }

        public static T Max<T>(T first, T second) where T : IComparable<T>
        {
            return first.CompareTo(second) >= 0 ? first : second;
        }

        /// <summary>
        /// The larger width and the larger height of the two sizes.
        /// </summary>
        public static Size Max(Size first, Size second)
        {
            return new Size(Math.Max(first.Width, second.Width), Math.Max(first.Height, second.Height));
        }

        public static T Min<T>(T first, T second) where T : IComparable<T>
        {
            return first.CompareTo(second) <= 0 ? first : second;
        }

        /// <summary>
        /// The least power of two not below the value: 300 gives 512, 256 gives 256, 0 and 1 give 1.
        /// </summary>
        public static int NextPow2(int value)
        {
            int result = 1;
            while (result < value)
            {
                result <<= 1;
            }
            return result;
        }

        /// <summary>
        /// The four characters as one code, the first in the lowest byte (as mmioFOURCC): 'V', 'M',
        /// 'D', 'A' give 0x41444D56.
        /// </summary>
        public static int MakeFourCC(char first, char second, char third, char fourth)
        {
            return (byte)first | ((byte)second << 8) | ((byte)third << 16) | ((byte)fourth << 24);
        }

        public static void Swap<T>(ref T first, ref T second)
        {
            var temp = first;
            first = second;
            second = temp;
        }

        public static double ConvertDegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        public static double ConvertRadiansToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }
    }
}
