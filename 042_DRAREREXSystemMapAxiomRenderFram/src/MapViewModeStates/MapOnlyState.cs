/*
 * Map view mode that shows only the map. Apply hides the video channels and the scene entities
 * tied to them, turns on clipping, hides the curtain and shows the map background. It also sets
 * the (0, -1, 1, 1) projection without constraints, whereas MapAndLayoutState creates constraints.
 * Transit hides channels and entities and runs the map-only transformation after base.Transit.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates
{
    /// <summary>
    /// Состояние "только карта"
    /// </summary>
    internal class MapOnlyState : AbstractMapViewModeState
    {
        #region Constructor

        public MapOnlyState(IMapScene mapScene, ControllableMapViewController mapViewController, IMapAnimationSettings animationSettings, IMapViewModeState prevState)
            : base(MapViewMode.MapOnly, mapScene, mapViewController, animationSettings, prevState)
        {
        }

        #endregion

        #region Class methods

        public override void Apply()
        {
            // Entity visibility below is taken from this flag, so setting it false also hides the
            // scene entities.
            VideoMonitorView.VideoChannelsVisible = false;
            VideoMonitorView.ClippingState = true;

            setEntitiesVisibilityInMapOnlyMode(VideoMonitorView.VideoChannelsVisible);
            if (MapScene.Curtain != null)
            {
                MapScene.Curtain.IsVisible = false;
            }
            if (MapScene.MapPlane != null)
            {
                MapScene.MapPlane.MapImage.BackgroundVisible = true;
            }

            // The rectangle is set before its constraints are removed, leaving it free, unlike in
            // map-plus-layout mode.
            MapScene.XkratorProjection = new RectangleF(0, -1, 1, 1);
            MapScene.RemoveXkratorProjectionConstraints();
            base.Apply();
        }

        public override void Transit()
        {
            if (MapScene.MapPlane != null)
            {
                MapScene.MapPlane.MapImage.BackgroundVisible = true;
            }
            MapViewController.VideoMonitorView.VideoChannelsVisible = false;
            base.Transit();

            // Entities are hidden after base.Transit, just before the map-only transformation
            // animation starts.
            setEntitiesVisibilityInMapOnlyMode(MapViewController.VideoMonitorView.VideoChannelsVisible);
            RunTransformationToMapOnlyView();
        }

        private void setEntitiesVisibilityInMapOnlyMode(bool visible)
        {
            MapScene.SetVisibleEntities(visible);
        }

        protected override void ResetCameraSelection()
        {
            // Clears every camera selection in the scene; no camera is kept as an exception.
            MapScene.RemoveSelectionExcept(null);
        }
        
        protected override bool ShowLinkLines => true;
        #endregion
    }
}
