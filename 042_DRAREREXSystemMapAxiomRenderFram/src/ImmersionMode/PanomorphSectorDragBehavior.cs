/*
 * Drag behavior for a camera sector that reports each mouse move through DragOver as a step from
 * the previous position.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.ImmersionMode
{
    internal class PanomorphSectorDragBehavior : DragBehavior
    {
        private Point _lastMouseLocation;

        public PanomorphSectorDragBehavior(CameraSector draggable)
            : base(draggable)
        {
        }

        public override void Start(MouseEventArgs eventData)
        {
            base.Start(eventData);
            // Read after base.Start, which supplies MouseDownEvent, so the first step is measured
            // from the press point.
            _lastMouseLocation = MouseDownEvent.Location;
        }

        /// <summary>
        /// The step is last minus current, so moving from (100, 50) to (105, 48) raises DragOver
        /// with (-5, 2). Storing the new location keeps steps from adding up. Always returns true.
        /// </summary>
        protected override bool Drag(Point mouseLocation)
        {
            var distance = new Point(_lastMouseLocation.X - mouseLocation.X, _lastMouseLocation.Y - mouseLocation.Y);
            _lastMouseLocation = mouseLocation;

            CallHelper.Call(DragOver, this, distance);
            return true;
        }

        public event DataEventHandler<Point> DragOver;
    }
}
