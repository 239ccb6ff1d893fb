/*
 * Read-only shape descriptions built in one constructor call each: a zone with a type name, point
 * sequence, fill flag, integer FrontEdge and primary color, and a line with a LineType, direction,
 * points and color. Points keeps the very sequence passed in, not a copy, so a lazy or
 * later-changed source is what every reader enumerates.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts
{
	public class ZoneMetadata
	{
		public ZoneMetadata(string typeName, IEnumerable<PointF> points, bool isFilled, int frontEdge, Color primaryColor)
		{
			TypeName = typeName;
			Points = points;
			IsFilled = isFilled;
			FrontEdge = frontEdge;
			PrimaryColor = primaryColor;
		}
		public int FrontEdge { get; private set; }
		public IEnumerable<PointF> Points { get; private set; }
		public string TypeName { get; private set; }
		public bool IsFilled { get; private set; }
		public Color PrimaryColor { get; private set; }
	}
	public class LineMetadata
	{
		public LineMetadata(LineType type, LineDirection lineDirection, IEnumerable<PointF> points, Color primaryColor)
		{
			Type = type;
			Points = points;
			LineDirection = lineDirection;
			PrimaryColor = primaryColor;
		}
		public LineType Type { get; }
		public IEnumerable<PointF> Points { get; }
		public LineDirection LineDirection { get; }
		public Color PrimaryColor { get; }
	}
}
