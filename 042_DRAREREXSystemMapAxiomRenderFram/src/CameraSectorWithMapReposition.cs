/*
 * Lets a camera sector be dragged by handing the whole drag to the map image plane's drag
 * behavior, so dragging the sector moves the map. Start runs the base start, copies its mouse-down
 * event into the map behavior and then starts it. Stop ends the map behavior before the base.
 */
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Перекидывает карту
	/// </summary>
	internal class CameraSectorWithMapReposition : DragBehavior
	{
		readonly DragBehavior _mapImagePlaneDragBehavior;

		public CameraSectorWithMapReposition(CameraSector sector, DragBehavior mapImagePlaneDragBehavior)
			: base(sector)
		{
			_mapImagePlaneDragBehavior = mapImagePlaneDragBehavior;
		}

		public override bool CanBeDragged(DRAREREX.Framework.Utility.ChainedMouseEventArgs mouseDownEvent)
		{
			// The drag is refused while the sector's panomorph immersive view is on. Otherwise it
			// depends on whether the map behavior accepts the same mouse-down event.
			return !(Draggable as CameraSector).IsPanomorphImmersiveViewEnabled &&
					_mapImagePlaneDragBehavior.CanBeDragged(mouseDownEvent);
		}

		public override void Start(global::System.Windows.Forms.MouseEventArgs eventData)
		{
			base.Start(eventData);
			_mapImagePlaneDragBehavior.MouseDownEvent = MouseDownEvent;
			_mapImagePlaneDragBehavior.Start(eventData);
		}

		public override void DoDrag(global::System.Drawing.Point mouseLocation)
		{
			_mapImagePlaneDragBehavior.DoDrag(mouseLocation);
		}

		public override void Stop()
		{
			_mapImagePlaneDragBehavior.Stop();
			base.Stop();
		}
	}
}
