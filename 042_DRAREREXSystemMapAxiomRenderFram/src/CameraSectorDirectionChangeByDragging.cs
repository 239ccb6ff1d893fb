/*
 * Drag behaviour that turns a camera sector. The dragged point, converted into the sector parent's
 * relative coordinates, becomes the new field-of-view direction, and the angle is kept.
 */
using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class CameraSectorDirectionChangeByDragging : CameraSectorChangeByDragging
	{
		public CameraSectorDirectionChangeByDragging(CameraSectorDirectionChangeButton draggable, CameraSector cameraSector)
			: base(draggable, cameraSector)
		{
		}

		protected override bool ProcessDrag(Vector3 newAbsolutePosition)
		{
			return Sector.SetFieldOfView(new Contracts.FieldOfView
			{
				Angle = Sector.FieldOfView.Angle,
				Direction = Sector.Parent.ToRelativePosition(newAbsolutePosition)
			}, false);
		}
	}
}
