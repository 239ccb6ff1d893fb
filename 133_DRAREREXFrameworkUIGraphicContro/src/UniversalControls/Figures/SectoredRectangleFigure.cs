/*
 * An editable figure made of a rectangle and four rays from its centre that split it into two
 * angular sectors, each bounded by one pair of rays. Vertices holds the two corners followed by
 * the rays as unit direction vectors, and correct() puts the corners in Min/Max order, requires
 * six entries and normalizes the rays. An edit runs BeginChange, then any number of Change calls,
 * then EndChange. BeginChange hit-tests the grab point and registers Dependencies closures, Change
 * feeds each cursor point to them, and EndChange keeps or restores the snapshot, clears the edit
 * state and re-normalizes.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
	using DRAREREX.Framework.Utility.Geometry;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using global::System.Linq;

	public class SectoredRectangleFigure : AbstractFigure
	{
		public const int SECTOR_COUNT = 2;

		// Count of rays per each sector
		private const int RAYS_PER_SECTOR            = SECTOR_COUNT;
		// Based on rectangle geometry it is twice the number of sectors
		private const int RAY_COUNT                  = SECTOR_COUNT * RAYS_PER_SECTOR;
		// Minimal angle between adjacent rays
		private const double ANGLE_DELTA             = Math.PI / 12;
		// 360 degrees
		private const double CIRCLE                  = Math.PI * 2;
		// Minimal and maximal vertices of the rectangle
		private const int MIN_VERTEX                 = 0;
		private const int MAX_VERTEX                 = 1;
		// Minimal number of vertices for sectored figure
		private const int MIN_VERTEX_COUNT           = MAX_VERTEX + 1;

		/// <summary>
		/// Index 0 and 1 are the corners (MIN_VERTEX, MAX_VERTEX); indices 2 to 5 are the rays, and
		/// ray pair 2k, 2k+1 bounds sector k.
		/// </summary>
		private List<Vertex> Vertices                = new List<Vertex>();
		/// <summary>
		/// Snapshot taken by BeginChange and reset to null by EndChange, so a non-null value marks
		/// an edit in progress.
		/// </summary>
		private List<Vertex> OriginalVertices;

		/// <summary>
		/// Set when a sector-rotation dependency is registered; _isSectorRotated is set only once
		/// that dependency has run in Change, and EndChange swaps the sector ray pairs when the
		/// first is set but not the second.
		/// </summary>
		private bool _isSectorRotation               = false;
		private bool _isSectorRotated                = false;

		private RectangleF? _fisheyeArea             = null;

		public SectoredRectangleFigure(List<Vertex> vertices, RectangleF? fisheyeArea)
		{
			Vertices                                 = vertices.Copy();
			_fisheyeArea                             = fisheyeArea;

			// Throws unless the list is exactly two corners plus four rays.
			correct();
		}

		/// <summary>
		/// Corners in the order min, (max.X, min.Y), max, (min.X, max.Y), so contour edges 0 and 2
		/// are horizontal and edges 1 and 3 are vertical, which GetMoveDirection relies on.
		/// </summary>
		private List<Vertex> Contour
		{
			get
			{
				return RectangleContour(
					Min, Max);
			}
		}

		private List<Vertex> AbsoluteVertices
		{
			get
			{
				return new List<Vertex> { Vertices[MIN_VERTEX], Vertices[MAX_VERTEX] };
			}
		}

		private List<Vertex> Rays
		{
			get
			{
				return Vertices.GetRange(
					MIN_VERTEX_COUNT,
					Vertices.Count - MIN_VERTEX_COUNT);
			}
		}

		private List<Vertex> RayPoints
		{
			get
			{
				// Each ray direction is projected from Center onto the rectangle border, giving
				// the draggable handle of that ray.
				return Rays.ConvertAll(getRayPoint);
			}
		}

		public Vertex Min
		{
			get
			{
				return AbsoluteVertices.Min();
			}
		}

		public Vertex Max
		{
			get
			{
				return AbsoluteVertices.Max();
			}
		}

		private Vertex Center
		{
			get
			{
				return (Max + Min) * 0.5;
			}
		}

		public List<PointF> MovableVertices
		{
			get
			{
				var vertices                         = AbsoluteVertices;
				vertices.AddRange(RayPoints);

				// Six points: the two corners, then the four ray handles in ray order.
				return vertices.ConvertAll((Vertex v) => { return (PointF)v; });
			}
		}

		public List<Vertex> GetSectorRays(
			int sector)
		{
			// Sector 0 uses rays 0 and 1, sector 1 uses rays 2 and 3; a sector outside 0..1 makes
			// GetRange throw.
			int firstRay                             = sector * RAYS_PER_SECTOR;

			return Rays.GetRange(
				firstRay, RAYS_PER_SECTOR);
		}

		public List<Vertex> GetSectorPoints(
			int sector)
		{
			int firstRay                             = sector * RAYS_PER_SECTOR;
			// Builds a polygon going from Center to the first ray's handle, then through the
			// corners lying between the two rays, then to the second ray's handle.
			var vertices                             = new List<Vertex> { Center, RayPoints[firstRay] };

			double angle1                            = getRayAngle(Rays[firstRay]);
			double angle2                            = getRayAngle(Rays[firstRay + 1]);
			double minAngle                          = CIRCLE;
			int first                                = -1;

			List<Vertex> contour                     = Contour;		

			// Finds the corner with the smallest angular offset past angle1, that is the first
			// corner met going from the first ray toward the second.
			for (int i = 0; i < contour.Count; i++)
			{
				double angle                         = sub(getRayAngle(getRay(contour[i])), angle1);

				if (angle < minAngle)
				{
					minAngle                         = angle;
					first                            = i;
				}
			}

			// Walks the corners from that one, wrapping with the modulo, and stops at the first
			// corner outside the sector. Example: a square with rays at 0 and π/2 keeps only
			// (max.X, min.Y), whose angle is π/4.
			for (int i = first; i < first + contour.Count; i++)
			{
				Vertex vertex                        = contour[i % contour.Count];

				if (!between(angle1, angle2, getRayAngle(getRay(vertex))))
				{
					break;
				}

				vertices.Add(vertex);
			}

			vertices.Add(RayPoints[firstRay + 1]);

			return vertices;
		}

		private void SwapSectors()
		{
			int firstRay                             = 0;
			int moveCount                            = SECTOR_COUNT;

			for (int i = firstRay; i < firstRay + moveCount; i++)
			{
				// A copy is needed because Set overwrites Rays[i] before its old value is written
				// to the partner ray.
				Vertex v                             = new Vertex(Rays[i]);
				Rays[i].Set(Rays[i + moveCount]);
				Rays[i + moveCount].Set(v);
			}
		}

		public override Boolean IsChanging
		{
			get
			{
				return OriginalVertices != null    &&
				       Dependencies.Any();
			}
		}

		public override MoveDirection GetMoveDirection(
			Vertex point,
			Vertex threshold)
		{
			// Once a move has fixed its direction, later hit tests return it unchanged.
			if (SavedDirection != MoveDirection.NONE)
			{
				return SavedDirection;
			}

			point                                    = CorrectPoint(point);

			// Vertex - left or right (depends on coord parity)
			if (AbsoluteVertices.FindVertex(point, threshold) is int rect &&
			    rect != -1)
			{
				return rect % 2 == 0 ? MoveDirection.UP_LEFT : MoveDirection.UP_RIGHT;
			}
			// Ray
			if (findRay(point, threshold) is int ray &&
			    ray != -1)
			{
				return AbstractFigure.Vector2Direction(Rays[ray].Normal);
			}
			// Rectangle border - horizontal or vertical (depends on coord parity)
			if (Contour.FindEdge(point, threshold, true) is int edge &&
			    edge != -1)
			{
				// Even contour edges are horizontal, so they give UP_DOWN; odd edges give
				// LEFT_RIGHT.
				return edge % 2 == 0 ? MoveDirection.UP_DOWN : MoveDirection.LEFT_RIGHT;
			}
			// Inside area
			if (VertexHelper.InRectangle(Vertices[MIN_VERTEX], Vertices[MAX_VERTEX], point))
			{
				return MoveDirection.ALL;
			}
			return MoveDirection.NONE;
		}

		public override void BeginChange(
			Vertex point,
			Vertex threshold)
		{
			OriginalVertices                         = Vertices.Copy();
			Dependencies.Clear();
			Corrections.Clear();

			AddBoundingBoxCorrection(point, new Box(point, point));

			// With a fisheye area, every corrected point is also kept inside it.
			if (_fisheyeArea is RectangleF area)
			{
				var fArea                            = new Box(area);
				Corrections.Add((Vertex v) =>
				{
					return fArea.KeepIn(v);
				});
			}

			switch (GetMoveDirection(point, threshold))
			{
				case MoveDirection.NONE:
					break;
				// User can move figure then borders must be corrected
				case MoveDirection.ALL:
					// An interior grab rotates a sector only when the point's angle falls inside
					// one; grabs in the gaps between sectors register no dependency.
					if (findSector(point) is int sector &&
					    sector != -1)
					{
						addSectorDependency(point, sector);
						SavedDirection           = MoveDirection.ALL;
					}
					break;
				// User can resize figure
				case MoveDirection.UP_DOWN:
				case MoveDirection.LEFT_RIGHT:
					if (findRay(point, threshold) is int ray &&
					    ray != -1)
					{
						// Rotate ray
						addRayDependency(threshold, ray);
					}
					else
					{
						// Move all vertices of rectangle
						addMovingAll(point);
					}
					break;

				case MoveDirection.UP_LEFT:
				case MoveDirection.UP_RIGHT:
				default:
					if (findRay(point, threshold) is int r  &&
					    r != -1)
					{
						// Rotate ray
						addRayDependency(threshold, r);
					}
					else
					{
						// Move coordinates
						addCoordDependencies(point, threshold);
					}
					break;
			}
		}

		public override void Change(
			Vertex point)
		{
			point                                    = CorrectPoint(point);

			var backup                               = Vertices.Copy();

			// Dependencies run in the order they were registered, all with the same corrected
			// point.
			Dependencies.ForEach((Action<Vertex> action) =>
			{
				action(point);
			});

			// Validity is checked after every dependency has run, so it judges the final corner
			// positions of this step.
			if (!IsValid)
			{
				backup.Set(Vertices);
			}
		}

		public override void EndChange(
			Boolean accept)
		{
			if (!accept)
			{
				Vertices                             = OriginalVertices.Copy();
			}

			// Read before the flags are reset below.
			bool needsSwap                           = _isSectorRotation && !_isSectorRotated;

			Dependencies.Clear();
			OriginalVertices                         = null;
			SavedDirection                           = MoveDirection.NONE;

			_isSectorRotation                        = false;
			_isSectorRotated                         = false;
			
			// Runs before the swap so that the swap acts on normalized rays.
			correct();

			if (needsSwap)
			{
				SwapSectors();
			}
		}

		public override Boolean IsValid
		{
			get
			{
				// Both corners must lie inside the fisheye area; without an area every state is
				// valid.
				if (_fisheyeArea is RectangleF area)
				{
					var _min                         = new Vertex(area.Location);
					var _max                         = new Vertex(area.Right, area.Bottom);

					return VertexHelper.InRectangle(_min, _max, Vertices[MIN_VERTEX]) &&
						   VertexHelper.InRectangle(_min, _max, Vertices[MAX_VERTEX]);
				}
				return true;
			}
		}

		// Saves difference between rectangles vertices
		private void addMovingAll(
			Vertex point)
		{
			if (_fisheyeArea is RectangleF fArea)
			{
				AddBoundingBoxCorrection(
					point,
					new Box(
						new Vertex(Min - fArea.Location),
						new Vertex(Max) + Box.NORMALIZED.Second - new Vertex(fArea.Right, fArea.Bottom)));
			}
			else
			{
				AddBoundingBoxCorrection(
					point,
					new Box(Min, Max));
			}

			// Each corner keeps its offset from the grab point, so the rectangle moves without
			// resizing, and the rays, being directions, move along with Center.
			AbsoluteVertices.ForEach((Vertex v) =>
			{
				AddMovingDependencyWithShift(v, point);
			});
		}

		private void AddMovingDependencyWithShift(
			Vertex vertex,
			Vertex point)
		{
			// The offset is fixed when the dependency is registered. Example: corner (10,10)
			// grabbed at (15,12) gives delta (-5,-2), and a cursor at (20,20) puts the corner at
			// (15,18).
			var delta                                = vertex - point;

			Dependencies.Add((Vertex v) =>
			{
				vertex.Set(v + delta);
			});
		}

		// Redraw ray from its old direction to nearest one
		private void setupRay(
			Vertex point,
			int ray,
			Vertex threshold)
		{
			// Near the centre a ray has no usable direction, so the ray is left as it is.
			if (!point.Near(Center, threshold))
			{
				// Keeps the ray at least ANGLE_DELTA (π/12) away from both neighbours, with the
				// modulo wrapping ray 0 to ray 3. Example: neighbours at 0 and π/2 allow [π/12,
				// 5π/12], so a cursor at π/2 is clamped to 5π/12.
				double minAngle                      = getRayAngle(Rays[(ray - 1 + RAY_COUNT) % RAY_COUNT]) + ANGLE_DELTA;
				double maxAngle                      = getRayAngle(Rays[(ray + 1) % RAY_COUNT]) - ANGLE_DELTA;

				double and                           = clampAngle(minAngle, maxAngle, getRayAngle(getRay(point)));

				Vertex _ray                          = getRay(and);
				SavedDirection                       = AbstractFigure.Vector2Direction(_ray.Normal);

				// When the neighbours leave no room, the direction is still saved but the ray is
				// not moved.
				if (!anglesNear(minAngle, maxAngle))
				{
					Rays[ray].Set(_ray);
				}
			}
		}

		// Saves changing of sector vertices and their angles
		private void addSectorDependency(
			Vertex point,
			int sector)
		{
			double angle                             = getRayAngle(getRay(point));
			int firstRay                             = sector * RAYS_PER_SECTOR;
			// delta1 and delta2 are the sector's offsets from the grab angle, so both rays turn
			// together and the sector width stays the same.
			double delta1                            = sub(angle, getRayAngle(Rays[firstRay]));
			double delta2                            = sub(getRayAngle(Rays[firstRay + 1]), angle);
			double minAngle                          = getRayAngle(Rays[(firstRay - 1 + RAY_COUNT) % RAY_COUNT]) + delta1 + ANGLE_DELTA;
			// Bounded by the previous ray and the first ray of the other sector, each with the
			// π/12 margin. Example: sector 0 at 0 and π/2 grabbed at π/4, with rays 2 and 3 at π
			// and 3π/2, allows grab angles from 11π/6 through 0 to 2π/3.
			double maxAngle                          = getRayAngle(Rays[(firstRay + RAY_COUNT / SECTOR_COUNT) % RAY_COUNT]) - delta2 - ANGLE_DELTA;
			
			if (!anglesNear(minAngle, maxAngle))
			{
				_isSectorRotation                    = true;

				Dependencies.Add((Vertex v) =>
				{
					double a                         = clampAngle(minAngle, maxAngle, getRayAngle(getRay(v)));
					Rays[firstRay].Set(getRay(a - delta1));
					Rays[firstRay + 1].Set(getRay(a + delta2));
					_isSectorRotated                 = true;
				});
			}
		}

		private void addCoordDependencies(Vertex point, Vertex threshold)
		{
			var done                                 = new Boolean[2];

			// Binds at most one vertex per axis: the first vertex whose coordinate is within that
			// axis's threshold of the point.
			foreach (var vertex in Vertices)
			{
				for (var i = 0; i < 2; ++i)
				{
					if (done[i] == false &&
						vertex.Near(point, i, threshold[i]))
					{
						addCoordDependency(vertex, i);
						done[i]                      = true;
					}
				}
			}
		}

		private void addCoordDependency(Vertex vertex, Int32 coord)
		{
			Dependencies.Add((Vertex v) =>
			{
				// Only the chosen coordinate follows the cursor; the other one stays where it is.
				vertex[coord] = v[coord];
			});
		}

		private void addRayDependency(
			Vertex threshold,
			int ray)
		{
			Dependencies.Add((Vertex v) =>
			{
				setupRay(
					v, ray,
					threshold);
			});
		}

		private void correct()
		{
			// Copies are taken first because Min and Max read Vertices 0 and 1, and setting index
			// 0 before reading Max would change Max.
			var _min                                 = new Vertex(Min);
			var _max                                 = new Vertex(Max);

			Vertices[MIN_VERTEX].Set(_min);
			Vertices[MAX_VERTEX].Set(_max);

			if (Vertices.Count != MIN_VERTEX_COUNT + RAY_COUNT)
			{
				throw new ArgumentException(
					"Invalid sectored figure passed.");
			}

			for (int i = MIN_VERTEX_COUNT; i < MIN_VERTEX_COUNT + RAY_COUNT; i++)
			{
				Vertices[i].Normalize();
			}
		}

		// Index of the first ray near the point
		private int findRay(
			Vertex point,
			Vertex threshold)
		{
			for (int i = 0; i < RAY_COUNT; i++)
			{
				// Tests the segment from Center to each handle; the lowest matching index wins.
				if (VertexHelper.NearEdge(Center, RayPoints[i], point, threshold, true))
				{
					return i;
				}
			}

			return -1;
		}

		private int findSector(
			Vertex point)
		{
			for (int i = 0; i < SECTOR_COUNT; i++)
			{
				// A point in the gap between ray 1 and ray 2, or between ray 3 and ray 0, belongs
				// to no sector and gives -1.
				double angle1                        = getRayAngle(Rays[i * RAYS_PER_SECTOR]);
				double angle2                        = getRayAngle(Rays[i * RAYS_PER_SECTOR + 1]);

				if (between(angle1, angle2, getRayAngle(getRay(point))))
				{
					return i;
				}
			}

			return -1;
		}

		// x and y of ray is [-1, 1]
		private Vertex getRayPoint(
			Vertex ray)
		{
			return Center + VertexHelper.ProjectToRectangle(
				ray, Max - Center);
		}

		private Vertex getRay(
			Vertex point)
		{
			return (point - Center).Normalized;
		}

		private double getRayAngle(
			Vertex ray)
		{
			// An angle of 0 is the direction (0,-1) and π/2 is (1,0); the result lies in (-π, π],
			// and the getRay(double) overload below inverts it.
			return Math.Atan2(ray.X, -ray.Y);
		}

		private Vertex getRay(double angle)
		{
			return new Vertex(Math.Sin(angle), -Math.Cos(angle));
		}

		private bool between(
			double angle1,
			double angle2,
			double angle)
		{
			// Measures both angles clockwise from angle1, so angle1 itself counts as inside and
			// angle2 does not.
			return sub(angle2, angle1) > sub(angle, angle1);
		}

		private double sub(
			double angle2,
			double angle1)
		{
			// Adding 4·CIRCLE keeps the dividend positive for differences down to -8π, because C#
			// % keeps the dividend's sign; the result lies in [0, 2π). Example: sub(-π/2, π/2)
			// gives 7π % 2π = π.
			return (angle2 - angle1 + 4 * CIRCLE) % CIRCLE;
		}

		private double clampAngle(
			double min,
			double max,
			double angle)
		{
			// Outside the arc, the angle snaps to whichever end is closer around the circle.
			if (!between(min, max, angle))
			{
				var toMin                            = sub(min, angle);
				var toMax                            = sub(angle, max);
				angle                                = toMin < toMax ? min : max;
			}

			return angle;
		}

		private bool anglesNear(
			double angle1,
			double angle2)
		{
			double threshold                         = 0.00000001;
			// Checks both directions so that angles just either side of 0 and 2π still count as
			// near.
			return sub(angle1, angle2) < threshold ||
				   sub(angle2, angle1) < threshold;
		}

		private static List<Vertex> RectangleContour(
			Vertex min,
			Vertex max)
		{
			return new List<Vertex>
			{
				new Vertex(min),
				new Vertex(max.X, min.Y),
				new Vertex(max),
				new Vertex(min.X, max.Y)
			};
		}
	}
}
