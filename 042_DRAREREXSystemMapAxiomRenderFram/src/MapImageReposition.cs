/*
 * Pans a map image plane by dragging the mouse. Start records the plane position under the mouse,
 * and each Drag moves the map by the difference from the previous position. It then stores the new
 * position, so every step moves by a small increment. Start and Stop set and reset the cursor.
 */
using System.Drawing;
using System.Windows.Forms;
using Axiom.Math;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class MapImageReposition : InPlaneDragBehavior
    {
        private readonly IResourceManager _resourceManager;
        private Vector3 _lastRelativePosition;

        public MapImageReposition(MapImagePlane mapImage)
            : base(mapImage)
        {
            _resourceManager = ServiceLocator.GetInstance<IResourceManager>();
        }

        public override void Start(MouseEventArgs eventData)
        {
            // Value needs a position under the mouse; CanBeDragged already required one, so Start
            // relies on it having returned true.
            _lastRelativePosition = TryGetNewRelativePosition(eventData.Location).Value;
            Scene.SetCursor(_resourceManager.Cursors.DragHand);

            // Auto-zoom animation is stopped before the user starts moving the map.
            Scene.StopAutoZoomAnimation();

            base.Start(eventData);
        }

        protected override bool Drag(Point mouseLocation)
        {
            var newRelativePosition = TryGetNewRelativePosition(mouseLocation);
            if (newRelativePosition.HasValue)
            {
                // Moves by the delta only: last (2,3,0) and new (5,3,0) give MoveMap(3,0,0), then
                // last becomes (5,3,0).
                ImagePlane.MoveMap(newRelativePosition.Value - _lastRelativePosition);
                Scene.OnMapPositionChangedByUser();

                _lastRelativePosition = newRelativePosition.Value;

                return true;
            }

            // When no position is found at the mouse point, the map stays put and the last
            // position is kept, so the next valid step measures from the last point that hit the
            // plane.
            return false;
        }

        public override void Stop()
        {
            Scene.SetCursor(Cursors.Default);

            base.Stop();
        }

        private bool canDrag
        {
            get
            {
                // && binds tighter than ||: an editable plane above level 0, or any geo map, can
                // be panned. Holding Shift blocks it in both cases.
                return (ImagePlane.IsEditable && ImagePlane.LevelIndex > 0 || ImagePlane.IsGeoMap)
                       && !Control.ModifierKeys.HasFlag(Keys.Shift);
            }
        }

        public override bool CanBeDragged(ChainedMouseEventArgs mouseDownEvent)
        {
            // Also requires that the press point maps onto the plane, which Start depends on, and
            // that no scene state transition is running.
            return base.CanBeDragged(mouseDownEvent) 
                   && canDrag && TryGetNewRelativePosition(mouseDownEvent.Location) != null && Scene.CanZoomDragMap
                   && !Scene.IsStateTransitionInProgress;
        }
    }
}
