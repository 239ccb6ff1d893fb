/*
 * Builds the bitmaps and geometry behind an HSV colour picker and converts RGB to HSV. HsvBitmap
 * paints a brightness strip for one hue and saturation. HsvCircleBitmap paints a hue/saturation
 * disc that is limited to the given ranges. HsvDataForRange turns a min/max HsvColor pair into
 * points, bounding squares and arc angles on that disc. RgbColor checks that each channel is in
 * 0..255 and also derives a contrasting colour.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Color = System.Drawing.Color;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
  public class HsvBitmap
  {
    public Bitmap Bitmap { get; }

    public HsvBitmap(float hue, float sat, float minValue, float maxValue, int width, int height)
    {
      // Brightness strip: column 0 gets value minValue + width*step = maxValue, the last column
      // minValue plus one step. Example: 0..1 over 100 px gives 1.0 down to 0.01.
      float step = (maxValue - minValue) / width;
      Bitmap = new Bitmap(width, height);
      // Every row in a column gets the same colour, so the strip changes only from left to right.
      for (int i = 0; i < Bitmap.Width; i++)
      {
        for (int j = 0; j < Bitmap.Height; j++)
        {
          var hsv = new HsvColor(hue, sat, minValue + (width - i) * step);
          Bitmap.SetPixel(i, j, hsv.ToColor(255));
        }
      }
    }
  }

  public class HsvCircleBitmap
  {
    public const int RADIUS = 80;
    public static readonly PointF CENTER = new PointF(80f, 80f);
    public Bitmap Bitmap { get; private set; }

    public HsvCircleBitmap(float minHue, float maxHue, float minSat, float maxSat)
    {
      Bitmap = createHSVBitmap(minHue, maxHue, minSat, maxSat);
    }

    private static Bitmap createHSVBitmap(float minHue, float maxHue, float minSat, float maxSat)
    {
      var bitmap = new Bitmap(RADIUS * 2, RADIUS * 2, PixelFormat.Format32bppArgb);
      for (int i = 0; i < bitmap.Width; i++)
      {
        for (int j = 0; j < bitmap.Height; j++)
        {
          var pt = new PointF(i, j);
          // Pixels outside the disc, or outside the requested ranges, are never set.
          if (isPixelInCircle(pt, CENTER, RADIUS))
          {
            var hsv = HsvColor.GetHSVFromCoords(pt, CENTER, RADIUS);
            // The second test lets a range run past 360: with minHue 300 and maxHue 420, a pixel
            // of hue 30 is tested as 390 and is painted.
            if (inRange(hsv.Hue, minHue, maxHue) || inRange(hsv.Hue + 360, minHue, maxHue))
            {
              if (inRange(hsv.Saturation, minSat, maxSat))
              {
                bitmap.SetPixel(i, j, hsv.ToColor(255));
              }
            }
          }
        }
      }

      return bitmap;
    }

    private static bool isPixelInCircle(PointF pt, PointF center, double radius)
    {
      return VideoHelper.DistanceBetweenTwoPoints(pt, center) < radius;
    }

    private static bool inRange(double number, double min, double max)
    {
      return number >= min && number <= max;
    }
  }

  public class HsvDataForRange
  {

    public PointF StartMin;
    public PointF StartMax;
    public PointF EndMin;
    public PointF EndMax;

    public RectangleF ExternalRect;
    public RectangleF InternalRect;

    public float StartAngle;
    public float SweepAngle;

    public HsvDataForRange(HsvColor min, HsvColor max, PointF center, double radius)
    {
      // These are the four corners of the ring sector: Start points use min.Hue and End points use
      // max.Hue, Min points use min.Saturation and Max points use max.Saturation, and all but
      // StartMin take max.Value.
      StartMin = HsvColor.GetCoordsForHSV(min, center, radius);
      StartMax = HsvColor.GetCoordsForHSV(new HsvColor(min.Hue, max.Saturation, max.Value), center, radius);
      EndMin = HsvColor.GetCoordsForHSV(new HsvColor(max.Hue, min.Saturation, max.Value), center, radius);
      EndMax = HsvColor.GetCoordsForHSV(max, center, radius);

      // The rectangles bound the inner and outer circles at the two saturations; with radius 80,
      // center (80,80) and min.Saturation 0.5, the inner one is (40, 40, 80, 80).
      var internalRadius = min.Saturation * radius;
      InternalRect = new RectangleF((float)(center.X - internalRadius), (float)(center.Y - internalRadius),
        (float)internalRadius * 2f, (float)internalRadius * 2f);

      var externalRadius = max.Saturation * radius;
      ExternalRect = new RectangleF((float)(center.X - externalRadius), (float)(center.Y - externalRadius),
        (float)externalRadius * 2f, (float)externalRadius * 2f);

      getAnglesForHue(min.Hue, max.Hue);
    }

    private void getAnglesForHue(double minHue, double maxHue)
    {
      // The hues are passed by reference, so the corrected values, not the raw ones, become the
      // start angle and the sweep.
      HsvColor.CorrectHueToShortArc(ref minHue, ref maxHue);
      StartAngle = (float)minHue;
      SweepAngle = (float)(maxHue - minHue);
    }
  }

  public readonly struct RgbColor
  {
    public int Red { get; }
    public int Green { get; }
    public int Blue { get; }

    public RgbColor(int r, int g, int b)
    {
      Red = Guard.ArgumentInRangeInclusive(r, nameof(r), 0, 255);
      Green = Guard.ArgumentInRangeInclusive(g, nameof(g), 0, 255);
      Blue = Guard.ArgumentInRangeInclusive(b, nameof(b), 0, 255);
    }

    public HsvColor ToHsv()
    {
      double hue, sat, value;

      double var_r = Red / 255d; //RGB to (0-1)
      double var_g = Green / 255d;
      double var_b = Blue / 255d;

      var var_Min = Math.Min(Math.Min(var_r, var_g), var_b); //Min. value of RGB
      var var_Max = Math.Max(Math.Max(var_r, var_g), var_b); //Max. value of RGB
      value = var_Max;
      var del_Max = var_Max - var_Min; //Delta RGB value

      // Black or gray input has no defined hue, so both hue and saturation are set to 0.
      if (var_Max == 0 || del_Max == 0)
      {
        sat = 0.0;
        hue = 0.0;
      }
      else //Chroma
      {
        sat = del_Max / var_Max;

        // Hue is first worked out in sixths of the circle from the largest channel; for (255, 0,
        // 255) red is checked first, giving (0 - 1) / 1 = -1, then -60, which wraps to 300.
        if (var_r == var_Max)
          hue = (var_g - var_b) / del_Max;
        else if (var_g == var_Max)
          hue = 2 + (var_b - var_r) / del_Max;
        else
          hue = 4 + (var_r - var_g) / del_Max;
      }

      hue *= 60;
      if (hue < 0)
        hue += 360;

      // Only saturation and value are rounded to two decimals; hue keeps its full precision.
      sat = Math.Round(sat, 2);
      value = Math.Round(value, 2);

      Guard.LogAndAssert(hue >= 0 && hue <= 360, "[RgbColor]: ToHsv - conversion error");
      Guard.LogAndAssert(sat >= 0 && sat <= 1, "[RgbColor]: ToHsv - conversion error");
      Guard.LogAndAssert(value >= 0 && value <= 1, "[RgbColor]: ToHsv - conversion error");

      return new HsvColor((float)hue, (float)sat, (float)value);
    }

    public static Color GetContrastColor(Color originalColor)
    {
      float iHue = originalColor.GetHue();
      float iSat = originalColor.GetSaturation();
      float iBright = originalColor.GetBrightness();

      // The complementary hue comes from adding 180 and taking off 360 when the sum is over 360,
      // so 270 becomes 90.
      iHue += 180;
      if (iHue > 360)
        iHue -= 360;

      // Nearly gray colours, with saturation under 0.2, get their brightness flipped to 1 or 0.
      // Other colours keep their brightness. Saturation is forced to 1 either way, and the
      // original alpha is kept.
      if (iSat < 0.2f)
        iBright = iBright < 0.5f ? 1 : 0;

      iSat = 1;

      var hsv = new HsvColor(iHue, iSat, iBright);
      return Color.FromArgb(originalColor.A, hsv.ToColor(255));
    }

    public override string ToString()
    {
      return $"({Red}, {Green}, {Blue})";
    }
  }
}
