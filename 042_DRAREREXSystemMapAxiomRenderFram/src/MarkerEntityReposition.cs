/*
 * Drag behavior that moves a marker entity across the map as the pointer moves. Start records the
 * offset between the press point and the entity's projected node, and does nothing when the entity
 * has no node. On each move, Drag unpins the entity from its cluster, converts the offset pointer
 * position into a map position and applies it. It returns false when the pointer is not over the
 * map or the entity may not be moved, which makes DoDrag show the No cursor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Point = System.Drawing.Point;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class MarkerEntityReposition : InPlaneDragBehavior, IMarkerEntityDragging
    {
        public MarkerEntityReposition(MarkerEntity markerEntity)
            : base(markerEntity)
        {
        }

        protected MarkerEntity MarkerEntity
        {
            get { return Draggable as MarkerEntity; }
        }

        /// <summary>
        /// Requires a left-button press, an entity that is editable or can be added to a layout,
        /// and an enabled scene.
        /// </summary>
        public override bool CanBeDragged(Framework.Utility.ChainedMouseEventArgs mouseDownEvent)
        {
            if (base.CanBeDragged(mouseDownEvent))
            {
                if (MarkerEntity.IsEditable || MarkerEntity.CanAddToLayout)
                {
                    return Scene.IsEnabled;
                }
            }

            return false;
        }

        public override void Start(MouseEventArgs eventData)
        {
            // Returning without calling base.Start leaves IsDragStarted false, so the mouse-move
            // path ends the gesture.
            if (Draggable.Node == null)
            {
                return;
            }

            SetMouseOffset(eventData);
            base.Start(eventData);
        }

        protected override bool Drag(Point mouseLocation)
        {
            // An entity that can be added to a layout but is not editable passes CanBeDragged, yet
            // it is never moved here. Every move then returns false.
            if (!MarkerEntity.CanAddToLayout || MarkerEntity.IsEditable)
            {
                // Unpins from the cluster marker whose Name equals PinnedTo; if no such cluster
                // marker exists, nothing happens.
                if (MarkerEntity.PinnedToCluster.IsPinned)
                {
                    (Scene.MarkerEntities.FirstOrDefault(marker => marker.Name == MarkerEntity.PinnedToCluster.PinnedTo) as IClusterMarkerEntity)?.Unpin(MarkerEntity, false);
                }

                mouseLocation.Offset(MouseOffset);

                var markerRelativePosition = Scene.TryGetMapRelativePositionForMouseLocation(mouseLocation, out Axiom.Math.Vector3 absolutePosition);

                // A null result means the pointer is not over the map, so the entity stays where
                // it was.
                if (markerRelativePosition != null)
                {
                    MarkerEntity.SetRelativePosition(markerRelativePosition, absolutePosition);
                    return true;
                }
            }

            return false;
        }
    }
}
