using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Comparisons of floating point values to a number of decimal digits, and small numeric helpers.
    /// </summary>
    public static partial class MathHelper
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
        /// Equal when location and size are equal to the given digits.
        /// </summary>
        public static bool RectangleEqual(this RectangleF first, RectangleF second, int digits = DEFAULT_DIGITS)
        {
            return FloatEqual(first.X, second.X, digits) && FloatEqual(first.Y, second.Y, digits)
                   && FloatEqual(first.Width, second.Width, digits) && FloatEqual(first.Height, second.Height, digits);
        }

        /// <summary>
        /// 0 for times less than precisionMilliseconds apart, else -1 or 1 as first is earlier or later.
        /// </summary>
        public static int DateTimeCompare(this DateTime first, DateTime second, long precisionMilliseconds)
        {
            return Math.Abs((first - second).TotalMilliseconds) < precisionMilliseconds ? 0 : first.CompareTo(second);
        }

        /// <summary>
        /// True when min &lt;= value &lt; max, as for an index into max - min items from min.
        /// </summary>
        public static bool InRange(int value, int min, int max)
        {
            return value >= min && value < max;
        }

        /// <summary>
        /// True when min &lt;= value &lt;= max.
        /// </summary>
        public static bool ArgumentInRangeInclusive<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        /// <summary>
        /// The pixel of an area of the given size at a point relative to it (0 to 1 along each side,
        /// the share of the width and height): (0.5, 0.25) in 640 by 480 gives (320, 120). With fit
        /// the relative point is first brought into 0..1, so the pixel lies within the area.
        /// </summary>
        public static Point RelativePointToAbsolute(this Size size, PointF point, bool fit = false)
        {
            if (fit)
            {
                point = new PointF(point.X.FitToInterval(0f, 1f), point.Y.FitToInterval(0f, 1f));
            }
            return new Point(((double)point.X * size.Width).Round(), ((double)point.Y * size.Height).Round());
        }

        /// <summary>
        /// The inverse of RelativePointToAbsolute: (320, 120) in 640 by 480 gives (0.5, 0.25). With
        /// fit a point outside the area is brought into 0..1.
        /// </summary>
        public static PointF AbsolutePointToRelative(this Size size, Point point, bool fit = false)
        {
            var relative = new PointF((float)point.X / size.Width, (float)point.Y / size.Height);
            return fit ? new PointF(relative.X.FitToInterval(0f, 1f), relative.Y.FitToInterval(0f, 1f)) : relative;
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

        /// <summary>
        /// The local time of a POSIX time (seconds since 1970-01-01 00:00 UTC), as older servers give a licence's end.
        /// </summary>
        public static DateTime ToLocalTime(double posixSeconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(posixSeconds).ToLocalTime();
        }
    }
}
