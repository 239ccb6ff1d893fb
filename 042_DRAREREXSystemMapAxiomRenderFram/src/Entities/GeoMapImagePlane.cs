/*
 * Keeps a geographic map plane in step with a map surface that pans and zooms: markers and the
 * children holder are repositioned whenever the surface position or size changes. Children hang
 * off a separate empty entity, so it can be moved to the map's position and scaled by
 * ChildrenScale. Mouse wheel zoom keeps the map point under the cursor fixed, and MoveMap pans the
 * surface rather than moving the plane. The base handlers are subscribed before this class's own
 * and unsubscribed after them.
 */
using System.Linq;
using Axiom.Math;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using Map = global::DRAREREX.BusinessLayer.Model.Map.Map;

    internal class GeoMapImagePlane : MapImagePlane
    {
        public GeoMapImagePlane(MapScene scene, Map map, int levelIndex)
            : base(scene, map, levelIndex)
        {
            ChildrenHolder = new EmptyEntity(scene);
            // Run once at creation, so the holder and markers are placed before any surface event
            // arrives.
            UpdateMarkerRelativePositions();
        }
        protected override void SubscribeSceneMapSurface()
        {
            base.SubscribeSceneMapSurface();
            Scene.MapSurface.PositionChanged += mapSurface_PositionChanged;
            Scene.MapSurface.SizeChanged += mapSurface_SizeChanged;
        }

        protected override void UnsubscribeSceneMapSurface()
        {
            Scene.MapSurface.PositionChanged -= mapSurface_PositionChanged;
            Scene.MapSurface.SizeChanged -= mapSurface_SizeChanged;
            base.UnsubscribeSceneMapSurface();
        }

        private void mapSurface_PositionChanged(object sender, global::System.EventArgs e)
        {
            UpdateMarkerRelativePositions();
        }

        private void mapSurface_SizeChanged(object sender, global::System.EventArgs e)
        {
            UpdateMarkerRelativePositions();
        }
        #region properties
        public void UpdateMarkerRelativePositions()
        {
            // Markers are repositioned only when there is at least one marker and every marker has
            // a map position, so a single unpositioned marker skips them all; the holder below is
            // moved in every case.
            if (MarkerEntities.Any() && MarkerEntities.All(child => !child.Marker.Position.IsEmpty))
                UpdateRelativePosition(MarkerEntities);

            var newChildrenPosition = FromMapPointToRelative(Map.Position);
            // Only position and scale are reset; the holder keeps its current orientation.
            ChildrenHolder.SetLocalTransform(newChildrenPosition, ChildrenScale * Vector3.UnitScale, ChildrenHolder.LocalOrientation);
        }

        protected override Vector3 GetStaticAbsolutePosition(MapImagePlane parentPlane)
        {
            var result = base.GetStaticAbsolutePosition(parentPlane);

            // For a child plane, the parent's holder offset is added in absolute space, because
            // that holder is what gets moved to the parent map's position.
            if (parentPlane != null)
                result += parentPlane.ToAbsoluteOffset(parentPlane.ChildrenHolder.LocalPosition);
            
            return result;
        }
        #endregion

        #region ChildrenScaleRelated
        /// <summary>
        /// Gets scale of children
        /// </summary>
        public override double ChildrenScale
        {
            // The scale shrinks as the pixel scale or ground resolution grows: a factor of 2 and a
            // resolution of 0.5 give 1 / 2 / 0.5 = 1.
            get { return 1d / Scene.PixelScaleFactor / MapProvider.GetGroundResolution(); }
        }

        protected override void UpdateChildMapSize(Map parentMap, Map childMap)
        {
            // The child image's width is made to cover a quarter of this map's width, corrected by
            // ChildrenScale, and its aspect ratio is kept: a map width of 1000, ChildrenScale 2
            // and a 250 px image give 1000 * 0.25 / 2 / 250 = 0.5, so the child is 125 wide.
            var relativeSize = (double)(Map.Size.x * 0.25f / ChildrenScale / childMap.ImageResource.Width);
            childMap.Size = new Vector3(childMap.ImageResource.Width * relativeSize, childMap.ImageResource.Height * relativeSize, 0);
        }
        #endregion
        #region mouse events
        public override void ProcessMouseWheel(ChainedMouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            // With Shift or Control held, the wheel is left to other handlers; otherwise the zoom
            // moves by one level per event, since only the sign of Delta is used, and the event is
            // trapped.
            if (!global::System.Windows.Forms.Control.ModifierKeys.HasFlag(global::System.Windows.Forms.Keys.Shift) &&
                !global::System.Windows.Forms.Control.ModifierKeys.HasFlag(global::System.Windows.Forms.Keys.Control))
            {
                Vector3 relativePosition;
                Scene.TryGetMapRelativePositionForMouseLocation(e.Location, out relativePosition, this);
                var delta = global::System.Math.Sign(e.Delta);

                ZoomMap(delta, relativePosition);
                Scene.OnMapZoomChangedByUser();

                e.Trapped = true;
            }
        }

        public void ZoomMap(int delta, Vector3 relativePosition)
        {
            // The cursor's map point is taken before Zoom changes, then its new relative position
            // is found, and the surface is shifted by the difference so that this point stays
            // under the cursor.
            var mapPoint = PointExtension.FromRelativeToMapPoint(MapProvider, relativePosition, Scene.PixelScaleFactor);
            Scene.MapSurface.Zoom += delta;
            var newRelative = FromMapPointToRelative(mapPoint);
            var newPosition = newRelative - relativePosition;
            Scene.MapSurface.Position = PointExtension.FromRelativeToMapPoint(MapProvider, newPosition, Scene.PixelScaleFactor);
            Scene.MapPlane.UpdateLevelHeight();
        }
        #endregion

        #region MapRelatedMethods
        public override void UpdateMapPosition(global::System.Collections.Generic.IEnumerable<MarkerEntity> entities)
        {
            // Recomputes each given marker's map position from its relative position.
            entities.ForEach(child => child.Marker.ChangePosition(PointExtension.FromRelativeToMapPoint(MapProvider, child.Marker.RelativePosition), false));
        }

        public override void MoveMap(Vector3 positionDelta)
        {
            // Before panning, markers that have a relative position but no map position get one
            // from the current surface. The surface position is then set from the negated delta
            // rather than added to.
            UpdateMapPosition(MarkerEntities.Where(child => child.Marker.Position.IsEmpty && !child.Marker.RelativePosition.IsZero));
            Scene.MapSurface.Position = PointExtension.FromRelativeToMapPoint(MapProvider, -positionDelta, Scene.PixelScaleFactor);
        }
        #endregion
    }
}
