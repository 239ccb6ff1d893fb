using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The HSV colour message with the conversions and colour-wheel geometry of the colour pickers. It took the
    /// place of the older DRAREREX.Framework.Utility.HsvColor struct (072 src/HsvColor.cs), whose members are
    /// carried over here; OldVersionDeserializationBinder maps the old name onto this class.
    /// </summary>
    public sealed partial class HsvColor
    {
        public const float MAX_HUE = 360;

        public HsvColor(double hue, double saturation, double value) : this()
        {
            Hue = Guard.ArgumentInRangeInclusive(CorrectHue(hue), "hue", 0.0, MAX_HUE);
            Saturation = Guard.ArgumentInRangeInclusive(saturation, "saturation", 0.0, 1.0);
            Value = Guard.ArgumentInRangeInclusive(value, "value", 0.0, 1.0);
        }

        /// <summary>
        /// Colours are equal by hue, saturation and value, as the older struct compared them (two nulls are equal).
        /// </summary>
        public static bool operator ==(HsvColor lhs, HsvColor rhs)
        {
            if (lhs is null || rhs is null)
                return lhs is null && rhs is null;
            return lhs.Hue == rhs.Hue && lhs.Saturation == rhs.Saturation && lhs.Value == rhs.Value;
        }

        public static bool operator !=(HsvColor lhs, HsvColor rhs)
        {
            return !(lhs == rhs);
        }

        public System.Drawing.Color ToColor(int alpha = 255)
        {
            RgbColor rgbColor = ToRgb();
            return System.Drawing.Color.FromArgb(alpha, rgbColor.Red, rgbColor.Green, rgbColor.Blue);
        }

        public RgbColor ToRgb()
        {
            double r = 0.0;
            double g = 0.0;
            double b = 0.0;
            // Maps 360 to 0 so the sector index stays 0 to 5; sector 6 would match no case and give black.
            double hue = Hue % MAX_HUE;
            if (Saturation == 0.0)
            {
                r = Value;
                g = Value;
                b = Value;
            }
            else
            {
                double sector = hue / 60.0;
                int sectorIndex = (int)Math.Floor(sector);
                double fraction = sector - sectorIndex;
                double low = Value * (1.0 - Saturation);
                double falling = Value * (1.0 - (Saturation * fraction));
                double rising = Value * (1.0 - (Saturation * (1.0 - fraction)));
                switch (sectorIndex)
                {
                case 0: r = Value; g = rising; b = low; break;
                case 1: r = falling; g = Value; b = low; break;
                case 2: r = low; g = Value; b = rising; break;
                case 3: r = low; g = falling; b = Value; break;
                case 4: r = rising; g = low; b = Value; break;
                case 5: r = Value; g = low; b = falling; break;
                }
            }
            return new RgbColor(toChannel(r), toChannel(g), toChannel(b));
        }

        // Truncates rather than rounds: 0.999 gives 254.
        private static int toChannel(double component)
        {
            int val = (int)(component * 255.0);
            Guard.LogAndAssert(val <= 255, "[HsvColor]: ToRgb - conversion error");
            return MathHelper.FitToInterval(val, 0, 255);
        }

        public static HsvColor GetBWFromCoords(float y, float height)
        {
            float value = Math.Max(0f, Math.Min(y, height)) / height;
            return new HsvColor(0.0, 0.0, value);
        }

        public static HsvColor GetHSVFromCoords(double x, double y)
        {
            // Unit wheel centred at (1, 1), so inputs span 0 to 2.
            return GetHSVFromCoords(new PointF((float)x, (float)y), new PointF(1f, 1f), 1.0);
        }

        public static HsvColor GetHSVFromCoords(PointF coords, PointF center, double radius)
        {
            // Atan2 returns -pi to pi; adding a full turn below zero keeps the hue within 0 to 360.
            double angle = Math.Atan2(coords.Y - center.Y, coords.X - center.X);
            if (angle < 0.0)
            {
                angle = 2 * Math.PI + angle;
            }
            double hue = MathHelper.ConvertRadiansToDegrees(angle);
            // Points outside the wheel clamp to full saturation; brightness is always 1.
            double saturation = MathHelper.FitToInterval(VideoHelper.DistanceBetweenTwoPoints(coords, center) / radius, 0.0, 1.0);
            return new HsvColor(hue, saturation, 1.0);
        }

        /// <summary>
        /// Inverse of GetHSVFromCoords; Value is ignored.
        /// </summary>
        public static PointF GetCoordsForHSV(HsvColor color, PointF center, double radius)
        {
            double angle = MathHelper.ConvertDegreesToRadians(color.Hue);
            double distance = color.Saturation * radius;
            return new PointF(center.X + (float)(Math.Cos(angle) * distance), center.Y + (float)(Math.Sin(angle) * distance));
        }

        /// <summary>
        /// Orders the bounds so the range covers the shorter way round the wheel. Example: 10 and 350 leave
        /// 10 + 10 = 20 below 180, so the result is 350 to 370, a 20-degree span through 0.
        /// </summary>
        public static void CorrectHueToShortArc(ref double minHue, ref double maxHue)
        {
            if (minHue > maxHue)
            {
                MathHelper.Swap(ref minHue, ref maxHue);
            }
            if (MAX_HUE - maxHue + minHue < 180.0)
            {
                MathHelper.Swap(ref minHue, ref maxHue);
                maxHue = MAX_HUE + maxHue;
            }
        }

        /// <summary>
        /// Removes only one full turn: 400 becomes 40, but 800 becomes 440 and negative hues are unchanged.
        /// </summary>
        public static double CorrectHue(double hue)
        {
            return hue > MAX_HUE ? hue - MAX_HUE : hue;
        }
    }
}
