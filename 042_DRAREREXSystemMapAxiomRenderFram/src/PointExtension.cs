/*
 * Extension helpers convert between System.Drawing points and sizes, Vertex values and Axiom
 * vectors, and add small vector, plane and frustum math plus conversions between map points and
 * positions relative to the map provider's own position. Several helpers build on each other:
 * NormalXY and AngleTo feed ToCameraOrientation, and IsPointVisible uses ProjectPointToViewport
 * and IsPointBehindCamera. The map overloads without pixelsPerMeter read the scale from the
 * provider and pass it to the overload that takes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.BusinessLayer.Contracts.Map;
using Axiom.Core;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public static class PointExtension
	{
	    public static Vector2 ToVector2(this Point point)
		{
			return new Vector2(point.X, point.Y);
		}

		public static Vector3 ToVector3(this Point point)
		{
			return new Vector3(point.X, point.Y, 0);
		}

		public static Vector3 ToVector3(this PointF point)
		{
			return new Vector3(point.X, point.Y, 0);
		}

		public static Vector3 ToVector3(this Vertex point)
		{
			return new Vector3(point.X, point.Y, 0);
		}

		public static Vector2 ToVector2(this PointF point)
		{
			return new Vector2(point.X, point.Y);
		}

		public static Vector2 ToVector2(this SizeF size)
		{
			return new Vector2(size.Width, size.Height);
		}

		public static Vector2 ToVector2(this Size size)
		{
			return new Vector2(size.Width, size.Height);
		}

		public static SizeF Multiply(this SizeF size, double factor)
		{
			return new SizeF((float)(size.Width * factor), (float)(size.Height * factor));
		}

		public static RectangleF Normalize(Rectangle rect, Size size)
		{
			// Divides each edge by the matching size dimension; e.g. left 10, top 20, right 40,
			// bottom 60 in a 100x200 size gives 0.1, 0.1, 0.4, 0.3.
			return RectangleF.FromLTRB(rect.Left / (float)size.Width, rect.Top / (float)size.Height, rect.Right / (float)size.Width, rect.Bottom / (float)size.Height); 
		}


		public static Vector3 ToCameraOrientation(this Quaternion q)
		{
			Vector3 x, y, z;
			// x, y and z receive the rotation's local axes, from which the three returned angles
			// are derived.
			q.ToAxes(out x, out y, out z);

			// The third component is the angle between x and the XY-plane perpendicular of z,
			// given the sign of x.z.
			double c = AngleTo(NormalXY(z), x) * Math.Sign(x.z);
			return new Vector3(Math.Atan2(z.x, -z.y), -Math.Asin(z.z), c);
		}

		public static Quaternion ToOrientation(this Vector3 cameraOrientation)
		{
			// Quaternion products do not commute, so this order matters: a quarter turn about X,
			// then the x component about Y, y about X and z about Z.
			return Quaternion.FromAngleAxis(Math.PI / 2, Axiom.Math.Vector3.UnitX) 
				* Quaternion.FromAngleAxis(cameraOrientation.x, Axiom.Math.Vector3.UnitY) 
				* Quaternion.FromAngleAxis(cameraOrientation.y, Axiom.Math.Vector3.UnitX) 
				* Quaternion.FromAngleAxis(cameraOrientation.z, Axiom.Math.Vector3.UnitZ);
		}

		public static Vector3 Round(this Vector3 v)
		{
			return new Vector3(Math.Round(v.x), Math.Round(v.y), Math.Round(v.z));
		}


		public static Vector3 NormalXY(this Vector3 v)
		{
			// Turns v a quarter turn in the XY plane, (x, y) to (-y, x), drops z and normalizes;
			// e.g. (1, 0, 5) gives (0, 1, 0).
			return new Vector3(-v.y, v.x, 0).ToNormalized();
		}

		public static double AngleXY(this Vector3 v)
		{
			// The angle from +Y becomes negative when x > 0, and x == 0 counts as positive; e.g.
			// (1, 1, 0) gives -π/4.
			int a = -(int)Math.Sign(v.x);
			return v.ToNormalized().AngleTo(Vector3.UnitY) * (a == 0 ? 1 : a);
		}

		public static Vector3 ToXZ(this Vector3 v)
		{
			return new Vector3(v.x, 0, v.z);
		}

		public static double AngleTo(this Vector3 v1, Vector3 v2) 
		{
			// The dot product is the cosine only for unit vectors; clamping to [-1, 1] keeps small
			// rounding drift from making Acos return NaN.
			return Math.Acos(MathHelper.FitToInterval(v1.Dot(v2), -1, 1));
		}

		public static Vector3 GetOrigin(this Plane p)
		{
			// For a plane Normal·p + D = 0 with unit normal, this is the plane point closest to
			// the world origin.
			return p.Normal * -p.D;
		}

		public static Vector3 Project(this Plane p, Vector3 v)
		{
			// Moves v along the normal by its signed distance to the plane; e.g. plane z = 2
			// (normal (0,0,1), D = -2) and v (3,4,5) gives (3,4,2).
			return v + p.Normal * (p.GetOrigin() - v).Dot(p.Normal);
		}

		public static SizeF ToSizeF(this Vector3 v)
		{
			return new SizeF((float)v.x, (float)v.y);
		}

		public static Point ToPoint(this Vector3 v)
		{
			// Math.Round defaults to rounding halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			return new Point((int)Math.Round(v.x), (int)Math.Round(v.y));
		}

		public static PointF ToPointF(this Vector3 v)
		{
			return new PointF((float)v.x, (float)v.y);
		}

		public static Vertex ToVertex(this Vector3 v)
		{
			return new Vertex(v.x, v.y);
		}


		public static Vector3 Max(Vector3 v1, Vector3 v2)
		{
			return new Vector3(Math.Max(v1.x, v2.x), Math.Max(v1.y, v2.y), Math.Max(v1.z, v2.z));
		}

		public static Vector3 Min(Vector3 v1, Vector3 v2)
		{
			return new Vector3(Math.Min(v1.x, v2.x), Math.Min(v1.y, v2.y), Math.Min(v1.z, v2.z));
		}

		public static Vector3 Max(IEnumerable<Vector3> vs)
		{
			// Componentwise, so the result need not equal any input; Aggregate throws on an empty
			// sequence.
			return vs.Aggregate(Max);
		}

		public static Vector3 Min(IEnumerable<Vector3> vs)
		{
			return vs.Aggregate(Min);
		}

		public static Vertex ProjectPointToViewport(this Frustum frustum, Vector3 scenePoint)
		{
			// Takes the scene point into view space and then through the projection matrix.
			var vec = frustum.ProjectionMatrix * frustum.ViewMatrix.TransformAffine(scenePoint);
			// Maps x and y from -1..1 to 0..1 and flips Y so the top is 0; e.g. (0, 0) gives (0.5,
			// 0.5) and (1, 1) gives (1, 0).
			return new Vertex(vec.x / 2 + 0.5f, 1 - (vec.y / 2 + 0.5f));
		}

		public static bool IsPointVisible(this Frustum frustum, Vector3 scenePoint, Box box = null)
		{
		    var point = frustum.ProjectPointToViewport(scenePoint);
			// A null box means Box.NORMALIZED, and both bounds are inclusive.
			box = box ?? Box.NORMALIZED;
			// The behind-camera test is needed because projecting a point behind the camera can
			// still place it inside the box.
			return MathHelper.ArgumentInRangeInclusive(point.X, box.First.X, box.Second.X)
				&& MathHelper.ArgumentInRangeInclusive(point.Y, box.First.Y, box.Second.Y)
				&& !IsPointBehindCamera(frustum, scenePoint);
		}

		public static bool IsPointBehindCamera(this Frustum frustum, Vector3 scenePoint)
		{
		    // The camera looks along its local -Z, rotated here into world space.
		    var cameraDirection = frustum.ParentNode.DerivedOrientation * Vector3.NegativeUnitZ;
			// A point exactly level with the camera plane (dot 0) does not count as behind.
			return (scenePoint - frustum.ParentNode.DerivedPosition).Dot(cameraDirection) < 0;
		}

		public static Vector3 FromMapPointToRelative(this IMapProvider provider, PointF mapPoint)
		{
			var pixelsPerMeter = provider.GetPixelsPerMeter();
			return provider.FromMapPointToRelative(mapPoint, pixelsPerMeter);
		}

		public static Vector3 FromMapPointToRelative(this IMapProvider provider, PointF mapPoint, double pixelsPerMeter)
		{
			var pos = provider.FromMapPointToLocal(provider.Position);
			// Both points are taken to local pixels, so the difference is the pixel offset from
			// the provider's position.
			var localPoint = provider.FromMapPointToLocal(mapPoint) - new SizeF(pos);

			// Y is negated and the offset is scaled from pixels to meters; e.g. offset (200, -100)
			// at 2 px/m gives (100, 50, 0).
			return new Vector3(localPoint.X, -localPoint.Y, 0) / (float)pixelsPerMeter;
		}

		public static PointF FromRelativeToMapPoint(this IMapProvider provider, Vector3 relativePos)
		{
			var pixelsPerMeter = provider.GetPixelsPerMeter();
			return provider.FromRelativeToMapPoint(relativePos, pixelsPerMeter);
		}

		public static PointF FromRelativeToMapPoint(this IMapProvider provider, Vector3 relativePos, double pixelsPerMeter)
		{
			// The inverse of FromMapPointToRelative: meters become pixels, y is negated, and z is
			// ignored.
			var pos = provider.FromMapPointToLocal(provider.Position) + new SizeF((float)(relativePos.x * pixelsPerMeter), (float)(-relativePos.y * pixelsPerMeter));
			return provider.FromLocalToMapPoint(pos);
		}
	}
}
