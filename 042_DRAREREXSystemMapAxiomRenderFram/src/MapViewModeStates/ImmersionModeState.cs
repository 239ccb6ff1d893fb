/*
 * Implements the immersion view mode. Apply hides the video channels and the map background. It
 * then sets the projection directly to the map-only rectangle and hides the entities that the
 * scene marks as invisible in map-only mode. Transit is left empty, so no transition animation
 * runs. When the selected channel's source changes, the state either focuses the immersion
 * controller on that camera's map marker or leaves immersion mode when the camera has no marker.
 */
using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates
{
    internal class ImmersionModeState : AbstractMapViewModeState
    {
        public ImmersionModeState(IMapScene mapScene, ControllableMapViewController mapViewController, IMapAnimationSettings animationSettings, IMapViewModeState prevState)
            : base(MapViewMode.Immersion, mapScene, mapViewController, animationSettings, prevState)
        {
        }

        /// <summary>
        /// Replaces the base Apply entirely; for example, the scene's visibility and incline are
        /// left untouched here.
        /// </summary>
        public override void Apply()
        {
            // Immersion is marked unavailable while this mode is active; the base Apply and
            // Transit set it back to true.
            MapViewController.VideoMonitorView.Substrate.IsImmersionAvailable = false;
            MapViewController.VideoMonitorView.VideoChannelsVisible = false;
            MapViewController.SetAlignmentOfMapButton();

            VideoMonitorView.ViewMode = new ViewModeAndTransition(MapViewMode);

            MapScene.MapPlane.MapImage.BackgroundVisible = false;

            // Uses the same rectangle as the map-only key frame, but with no animation. The
            // constraints are removed afterwards so they do not pull the projection back.
            MapScene.XkratorProjection = new RectangleF(0, -1, 1, 1);
            MapScene.RemoveXkratorProjectionConstraints();

            setEntitiesVisibilityInImmersionMode();

            MapScene.MapViewModeState = this;
        }

        /// <summary>
        /// The empty override stops the base transition, so entering this mode relies on Apply
        /// alone.
        /// </summary>
        public override void Transit()
        {
        }

        protected override void OnSelectedCameraChangedOnLayout()
        {
            // The work is queued on CallHelper.MainTaskScheduler rather than run inline.
            Task.Factory.StartNew(() =>
            {
                // Skips the update while the scene is not ready or while the immersion controller
                // is changing state or exiting.
                if (!MapViewController.IsSceneReady() || MapViewController.ImmersionModeController.IsStateChanging || MapViewController.ImmersionModeController.IsImmersionExitInProgress)
                    return;

                var selectedChannel = VideoMonitorView.ChannelCollection.SelectedChannel;

                if (selectedChannel == null)
                    return;

                string sceneEntityName = null;
                var selectedChannelOnMap = false;

                // A channel counts as on the map only when it has a camera and MarkerControllers
                // holds a key equal to the camera name.
                if (selectedChannel.Camera.Camera != null)
                {
                    sceneEntityName = selectedChannel.Camera.Name;
                    selectedChannelOnMap = MapViewController.MarkerControllers.ContainsKey(sceneEntityName);
                }

                if (selectedChannelOnMap)
                {
                    MapScene.SetSelectedVideoCamera(sceneEntityName);
                    MapViewController.ImmersionModeController.SetImmersionStateForSelectedCamera(sceneEntityName);
                }
                else // если выбранная камера не на карте, то выходим из режима "слой"
                {
                    MapViewController.ImmersionModeController.SwitchOffImmersionMode(true);
                }
            }, global::System.Threading.CancellationToken.None, TaskCreationOptions.None, CallHelper.MainTaskScheduler);
        }

        private void setEntitiesVisibilityInImmersionMode()
        {
            // Applies the scene's list of entities hidden in map-only mode; entities not in that
            // list keep their current visibility.
            foreach (var entity in MapScene.GetInvisibleEntitiesInMapOnlyMode())
                ((ISceneEntity)entity).IsVisible = false;
        }
    }
}
