/*
 * Describes an axis-aligned ellipse by its center and two radii, with a tolerant equality check
 * and a bounding rectangle.
 */
using System.Drawing;

namespace DRAREREX.Framework.Utility
{
	public class EllipsF
	{
		public static readonly EllipsF Empty = new EllipsF(PointF.Empty, 0, 0);

		public EllipsF()
		{
		}

		public EllipsF(PointF center, float xRadius, float yRadius)
		{
			Center = center;
			XRadius = xRadius;
			YRadius = yRadius;
		}

		public PointF Center { get; set; }

		public float XRadius { get; set; }

		public float YRadius { get; set; }

		/// <summary>
		/// Radii are compared to zero within MathHelper's tolerance, while the center must be
		/// exactly empty.
		/// </summary>
		public bool IsEmpty =>
			Center.IsEmpty && MathHelper.FloatEqual(XRadius, 0f) && MathHelper.FloatEqual(YRadius, 0f);

		/// <summary>
		/// For center (5, 3) with radii 2 and 1, the bounds are x 3, y 2, width 4, height 2.
		/// </summary>
		public RectangleF RectangleBounds
		{
			get
			{
				return new RectangleF(Center.X - XRadius, Center.Y - YRadius, XRadius*2, YRadius*2);
			}
		}

		public bool Equals(EllipsF other)
		{
			if (other == null)
				return false;

			return MathHelper.PointEqual(Center, other.Center) &&
			       MathHelper.FloatEqual(XRadius, other.XRadius) &&
			       MathHelper.FloatEqual(YRadius, other.YRadius);
		}

		public override string ToString()
		{
			return $"Center - {Center}, xradius - {XRadius}, yradius - {YRadius}";
		}
	}
}
