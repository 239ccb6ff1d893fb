/*
 * Drag behavior that moves a marker entity across the map scene with the mouse. Start records the
 * offset between the marker's screen position and the mouse-down point. Each Drag adds that offset
 * back before turning the mouse location into a map-relative position for the marker, so the
 * marker keeps its distance from the cursor instead of jumping under it.
 */
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Server;
using DRAREREX.BusinessLayer.Contracts.Layout;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class MarkerEntityReposition<T>
        : DragBehavior<T>, IMarkerEntityDragging where T : class, IMarkerEntity<IMarker>
    {
        public bool CanAddToLayout { get; set; }

        protected T MarkerEntity { get; private set; }

        public MarkerEntityReposition(T markerEntity)
            : base(markerEntity)
        {
            MarkerEntity = markerEntity;
        }

        public override bool CanBeDragged(ChainedMouseEventArgs mouseDownEvent)
        {
            if (base.CanBeDragged(mouseDownEvent))
            {
                // Dragging needs the base behavior to allow it, an entity that is editable or can
                // be added to a layout, and an enabled scene.
                if (MarkerEntity.IsEditable || MarkerEntity.CanAddToLayout)
                {
                    return Scene.IsEnabled;
                }
            }
            return false;
        }

        public override void Start(MouseEventArgs eventData)
        {
            global::System.Drawing.PointF eventPoint = Scene.ProjectPointToViewport(MarkerEntity.Node.DerivedPosition);	// Project maker's world-space position to viewport

            //Calculate & Save mouse offset
            var eventMousePoint = new global::System.Drawing.Point(MathHelper.Round(eventPoint.X * Scene.Width), MathHelper.Round(eventPoint.Y * Scene.Height));
            // Example: a projected point (0.5, 0.25) in an 800 × 600 scene is pixel (400, 150);
            // with the mouse at (390, 160) the offset is (10, -10).
            eventMousePoint.Offset(-eventData.X, -eventData.Y);
            MouseOffset = eventMousePoint;

            base.Start(eventData);
        }

        public override void Drag(global::System.Drawing.Point mouseLocation)
        {
            // An entity that can only be added to a layout may start a drag, but it is not moved.
            if (MarkerEntity.CanAddToLayout && !MarkerEntity.IsEditable)
            {
                return;
            }

            mouseLocation.Offset(MouseOffset);
            global::System.Drawing.PointF newMarkerPosition;
            // If the location does not map onto the map, the marker keeps its previous position.
            if (Scene.TryGetMapRelativePositionForMouseLocation(mouseLocation, out newMarkerPosition))
            {				
                MarkerEntity.Marker.Position = newMarkerPosition;
            }
        }
    }
}
