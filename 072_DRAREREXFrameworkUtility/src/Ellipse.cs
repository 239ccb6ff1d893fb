using System.Drawing;

namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// Ellipse in pixels: centre and radii, with its outline as a closed polyline for drawing.
	/// The comment primitives knew it as Ellips; its relative (float) form is EllipsF.
	/// </summary>
	public class Ellipse
	{
		/// <summary>
		/// Number of segments of the outline.
		/// </summary>
		private const int OUTLINE_SEGMENTS = 64;

		public static readonly Ellipse Empty = new Ellipse();

		private Point _center;
		private List<PointF> _pointsToDraw;

		public Ellipse()
		{
			IsCallListShouldBeUpdated = true;
		}

		public Ellipse(Point center, int xRadius, int yRadius) : this()
		{
			_center = center;
			XRadius = xRadius;
			YRadius = yRadius;
		}

		/// <summary>
		/// Moving the centre rebuilds the outline and asks the renderer for a new display list.
		/// </summary>
		public Point Center
		{
			get { return _center; }
			set
			{
				_center = value;
				_pointsToDraw = null;
				IsCallListShouldBeUpdated = true;
			}
		}

		public int XRadius { get; }

		public int YRadius { get; }

		/// <summary>
		/// Set while the renderer's cached drawing is out of date; the renderer clears it.
		/// </summary>
		public bool IsCallListShouldBeUpdated { get; set; }

		public bool IsEmpty
		{
			get { return _center.IsEmpty && XRadius == 0 && YRadius == 0; }
		}

		/// <summary>
		/// Bounding box: centre (5,5) with radii 2 and 3 gives (3,2,4,6).
		/// </summary>
		public Rectangle RectangleBounds
		{
			get { return new Rectangle(_center.X - XRadius, _center.Y - YRadius, XRadius * 2, YRadius * 2); }
		}

		/// <summary>
		/// Outline points from angle 0 round to the same point again, so the polyline is closed.
		/// </summary>
		public IList<PointF> PointsToDraw
		{
			get
			{
				if (_pointsToDraw == null)
				{
					var points = new List<PointF>(OUTLINE_SEGMENTS + 1);
					for (int i = 0; i <= OUTLINE_SEGMENTS; i++)
					{
						double angle = 2 * Math.PI * i / OUTLINE_SEGMENTS;
						points.Add(new PointF((float)(_center.X + XRadius * Math.Cos(angle)), (float)(_center.Y + YRadius * Math.Sin(angle))));
					}
					_pointsToDraw = points;
				}
				return _pointsToDraw;
			}
		}

		/// <summary>
		/// True for points inside or on the ellipse; an ellipse with a zero radius holds none.
		/// </summary>
		public bool ContainsPoint(Point point)
		{
			if (XRadius == 0 || YRadius == 0)
				return false;

			double dx = (point.X - _center.X) / (double)XRadius;
			double dy = (point.Y - _center.Y) / (double)YRadius;
			return dx * dx + dy * dy <= 1;
		}

		public override string ToString()
		{
			return $"Center - {Center}, xradius - {XRadius}, yradius - {YRadius}";
		}
	}
}
