/*
 * Represents an HSV colour with hue in degrees and saturation and value in 0–1. It converts to and
 * from RGB and System.Drawing.Color, and maps between colour-wheel points and hue/saturation.
 * FromColor goes through RgbColor.ToHsv. ToColor goes through ToRgb, which picks one of six
 * 60-degree sectors and then scales each channel to 0–255 in getRgbColor.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility
{
public struct HsvColor
{
	public const float MAX_HUE = 360;

	public float Hue;

	public float Saturation;

	public float Value;

	public HsvColor(float hue, float saturation, float value)
	{
		// CorrectHue subtracts 360 only once, so 370 becomes 10 but 730 becomes 370 and fails the
		// range check, as does any negative hue.
		Hue = Guard.ArgumentInRangeInclusive(CorrectHue(hue), "hue", 0f, MAX_HUE);
		Saturation = Guard.ArgumentInRangeInclusive(saturation, "saturation", 0f, 1f);
		Value = Guard.ArgumentInRangeInclusive(value, "value", 0f, 1f);
	}

	public static bool operator ==(HsvColor lhs, HsvColor rhs)
	{
		if (lhs.Hue == rhs.Hue && lhs.Saturation == rhs.Saturation && lhs.Value == rhs.Value)
		{
			return true;
		}
		return false;
	}

	public static bool operator !=(HsvColor lhs, HsvColor rhs)
	{
		return !(lhs == rhs);
	}

	public override bool Equals(object obj)
	{
		return obj is HsvColor && this == (HsvColor)obj;
	}

	public override int GetHashCode()
	{
		return HashCodeUtility.GetHashForObjects(Hue, Saturation, Value);
	}

	public static HsvColor FromColor(Color color)
	{
		RgbColor color2 = new RgbColor(color.R, color.G, color.B);
		return color2.ToHsv();
	}

	public Color ToColor(int alpha = 255)
	{
		RgbColor rgbColor = ToRgb();
		return Color.FromArgb(alpha, rgbColor.Red, rgbColor.Green, rgbColor.Blue);
	}

	public RgbColor ToRgb()
	{
		double r = 0.0;
		double g = 0.0;
		double b = 0.0;
		// A hue of exactly 360 becomes 0 here, so the sector index below stays within 0–5.
		double hue = Hue % 360.0;
		double saturation = Saturation;
		double value = Value;
		if (saturation == 0.0)
		{
			r = value;
			g = value;
			b = value;
		}
		else
		{
			// Example with saturation 1, value 1 and hue 90: sectorPosition 1.5, sector 1,
			// fraction 0.5, p 0, q 0.5, which yields RGB (0.5, 1, 0).
			double sectorPosition = hue / 60.0;
			int sector = (int)Math.Floor(sectorPosition);
			double fraction = sectorPosition - sector;
			double p = value * (1.0 - saturation);
			double q = value * (1.0 - (saturation * fraction));
			double t = value * (1.0 - (saturation * (1.0 - fraction)));
			switch (sector)
			{
			case 0:
				r = value;
				g = t;
				b = p;
				break;
			case 1:
				r = q;
				g = value;
				b = p;
				break;
			case 2:
				r = p;
				g = value;
				b = t;
				break;
			case 3:
				r = p;
				g = q;
				b = value;
				break;
			case 4:
				r = t;
				g = p;
				b = value;
				break;
			case 5:
				r = value;
				g = p;
				b = q;
				break;
			}
		}

		return getRgbColor(r, g, b);
	}

	private static RgbColor getRgbColor(double r, double g, double b)
	{
		// The cast truncates rather than rounds, so 0.5 becomes 127, not 128.
		int red = (int)(r * 255.0);
		Guard.LogAndAssert(red <= 255, "[HsvColor]: ToRgb - conversion error");
		red = MathHelper.FitToInterval(red, 0, 255);
		int green = (int)(g * 255.0);
		Guard.LogAndAssert(green <= 255, "[HsvColor]: ToRgb - conversion error");
		green = MathHelper.FitToInterval(green, 0, 255);
		int blue = (int)(b * 255.0);
		Guard.LogAndAssert(blue <= 255, "[HsvColor]: ToRgb - conversion error");
		blue = MathHelper.FitToInterval(blue, 0, 255);
		return new RgbColor(red, green, blue);
	}

	public override string ToString()
	{
		return string.Format("({0}, {1}, {2})", Hue, Saturation, Value);
	}

	public static HsvColor GetBWFromCoords(float y, float height)
	{
		// y is clamped to [0, height] before dividing, so positions outside the strip give black
		// or white.
		float value = Math.Max(0f, Math.Min(y, height)) / height;
		return new HsvColor(0f, 0f, value);
	}

	public static HsvColor GetHSVFromCoords(double x, double y)
	{
		// With centre (1, 1) and radius 1, inputs in the range 0–2 on each axis cover the whole
		// wheel.
		return GetHSVFromCoords(new PointF((float)x, (float)y), new PointF(1f, 1f), 1.0);
	}

	public static HsvColor GetHSVFromCoords(PointF coords, PointF center, double radius)
	{
		double angle = Math.Atan2(coords.Y - center.Y, coords.X - center.X);
		// Atan2 returns values in (-π, π]; adding 2π to negative results moves the angle into [0,
		// 2π) so the hue is never negative.
		if (angle < 0.0)
		{
			angle = 6.283185307179586 + angle;
		}
		double value = MathHelper.ConvertRadiansToDegrees(angle);
		// Points outside the circle are clamped to full saturation. Value is always 1 for wheel
		// picks.
		double saturation = MathHelper.FitToInterval(VideoHelper.DistanceBetweenTwoPoints(coords, center) / radius, 0.0, 1.0);
		return new HsvColor((float)value, (float)saturation, 1f);
	}

	public static PointF GetCoordsForHSV(HsvColor color, PointF center, double radius)
	{
		// This is the inverse of GetHSVFromCoords and uses the same angle direction and radius
		// scaling.
		double angle = MathHelper.ConvertDegreesToRadians(color.Hue);
		float distance = color.Saturation * (float)radius;
		return new PointF(center.X + (float)Math.Cos(angle) * distance, center.Y + (float)Math.Sin(angle) * distance);
	}

	public static void CorrectHueToShortArc(ref float minHue, ref float maxHue)
	{
		if (minHue > maxHue)
		{
			MathHelper.Swap(ref minHue, ref maxHue);
		}
		// If the arc from max up through 360 to min is shorter than 180, the pair is swapped and
		// max is lifted past 360. For example, 10 and 350 become min 350, max 370.
		float arcAboveMax = MAX_HUE - maxHue;
		if (arcAboveMax + minHue < 180f)
		{
			MathHelper.Swap(ref minHue, ref maxHue);
			maxHue = MAX_HUE + maxHue;
		}
	}

	public static HsvColor Min(HsvColor color1, HsvColor color2)
	{
		// The object initializer uses the default struct constructor, so the range guards do not
		// run. Each component is taken separately, so the result may mix inputs.
		return new HsvColor
		{
			Hue = Math.Min(color1.Hue, color2.Hue),
			Saturation = Math.Min(color1.Saturation, color2.Saturation),
			Value = Math.Min(color1.Value, color2.Value)
		};
	}

	public static HsvColor Max(HsvColor color1, HsvColor color2)
	{
		return new HsvColor
		{
			Hue = Math.Max(color1.Hue, color2.Hue),
			Saturation = Math.Max(color1.Saturation, color2.Saturation),
			Value = Math.Max(color1.Value, color2.Value)
		};
	}

	public static float CorrectHue(float hue)
	{
		return hue > MAX_HUE ? hue - MAX_HUE : hue;
	}
}
}
