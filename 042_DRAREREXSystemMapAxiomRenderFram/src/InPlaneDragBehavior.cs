/*
 * Base for drags held to a plane. A pointer location is shifted by the mouse offset, a camera ray
 * is cast through it, and the ray is intersected with the drag plane, which is the entity's image
 * plane unless a subclass overrides it. The result is available as a world position or as a
 * position relative to the parent. Helpers turn a new world position into an angle change or a
 * scale ratio relative to the entity's current local position.
 */
using System;
using System.Drawing;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using Point = System.Drawing.Point;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal abstract class InPlaneDragBehavior : DragBehavior
	{
		public InPlaneDragBehavior(SceneEntityBase draggable) : base(draggable)
		{
		}

		protected MapImagePlane ImagePlane
		{
			get { return Draggable.GetImagePlane(true); }
		}

		protected virtual Plane DragPlane
		{
			get { return ImagePlane.Plane; }
		}

		/// <summary>
		/// Returns null when the ray misses the plane; a hit point is projected onto the plane
		/// before it is returned.
		/// </summary>
		protected Nullable<Vector3> TryGetNewAbsolutePosition(Point mouseLocation)
		{
			mouseLocation.Offset(MouseOffset);
			var ray = Scene.GetCameraToViewportRay(mouseLocation);
			var result = ray.Intersects(DragPlane);

			if (!result.Hit)
			{
				return null;
			}

			return DragPlane.Project(ray.GetPoint(result.Distance));
		}

		protected Nullable<Vector3> TryGetNewRelativePosition(Point mouseLocation)
		{
			var newAbsolutePosition = TryGetNewAbsolutePosition(mouseLocation);

			if (!newAbsolutePosition.HasValue)
			{
				return null;
			}

			return Draggable.Parent.ToRelativePosition(newAbsolutePosition.Value);
		}

		/// <summary>
		/// The change is the XY angle of the new parent-relative position minus the XY angle of the
		/// current local position.
		/// </summary>
		protected double GetDeltaAngle(Vector3 newAbsolutePosition)
		{
			return Draggable.Parent.ToRelativePosition(newAbsolutePosition).AngleXY() - Draggable.LocalPosition.AngleXY();
		}

		/// <summary>
		/// This is a ratio of distances from the parent's origin: a new length of 6 against a
		/// current length of 3 gives 2.
		/// </summary>
		protected double GetDeltaScale(Vector3 newAbsolutePosition)
		{
			return Draggable.Parent.ToRelativePosition(newAbsolutePosition).Length / Draggable.LocalPosition.Length;
		}
	}
}
