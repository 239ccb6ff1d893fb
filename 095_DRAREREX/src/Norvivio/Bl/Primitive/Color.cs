using DRAREREX.Framework.UI.Utility;

namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// Conversions between the color message (components from 0 to 1) and a desktop color.
    /// </summary>
    public sealed partial class Color
    {
        public Color(System.Drawing.Color color) : this()
        {
            Red = ColorHelper.PackColorGradation(color.R);
            Green = ColorHelper.PackColorGradation(color.G);
            Blue = ColorHelper.PackColorGradation(color.B);
            Alpha = ColorHelper.PackColorGradation(color.A);
        }

        /// <summary>
        /// No color message gives Color.Empty.
        /// </summary>
        public static explicit operator System.Drawing.Color(Color color)
        {
            if (color == null)
                return System.Drawing.Color.Empty;

            return System.Drawing.Color.FromArgb(
                ColorHelper.UnpackColorGradation(color.Alpha.GetValueOrDefault(1)),
                ColorHelper.UnpackColorGradation(color.Red),
                ColorHelper.UnpackColorGradation(color.Green),
                ColorHelper.UnpackColorGradation(color.Blue));
        }
    }
}
