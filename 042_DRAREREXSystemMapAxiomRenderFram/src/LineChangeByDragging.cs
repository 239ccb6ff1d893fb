/*
 * Drag behaviour that moves one vertex of a line. Each mouse move is mapped to a line-relative
 * position and stored at the button's index. Stop applies the center offset before the base stop.
 */
using System.Drawing;
using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class LineChangeByDragging : InPlaneDragBehavior
	{
		protected Line Line => (Draggable as LineChangeButton).Line;

		public LineChangeByDragging(LineChangeButton draggable) : base(draggable)
		{
		}

		public override void Start(global::System.Windows.Forms.MouseEventArgs eventData)
		{
			SetMouseOffset(eventData);
			base.Start(eventData);
		}

		protected override bool Drag(Point mouseLocation)
		{
			// A null position leaves the vertex unchanged and Drag returns false.
			var newPosition = TryGetNewRelativePosition(mouseLocation);
			if (newPosition.HasValue)
			{
				Line.SetVertex((Draggable as LineChangeButton).Index, newPosition.Value);
				return true;
			}

			return false;
		}

		
		public override void Stop()
		{
			Line.ApplyCenterOffset();
			base.Stop();
		}
	}
}
