/*
 * Defines the shared behaviour of every map view mode state. Constructing a state subscribes it to
 * map-scene clicks and to several video monitor events, and Dispose removes all of those handlers
 * again. Apply switches the scene and the monitor view to the state's mode at once. Transit only
 * flags a transition as in progress. The flag is cleared later by the callback of
 * RunSceneOpeningAnimation or by the completion of the map-only transformation. That
 * transformation animation is created on demand, and it is disposed when it completes or when the
 * state is disposed. Creating a new state cuts the previous state's own back-link, so the history
 * stays one level deep.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Animations;
using DRAREREX.System.Map.AxiomRenderFramework.MarkerClustering;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using MapViewMode = DRAREREX.BusinessLayer.Contracts.MapViewMode;

namespace DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates
{
    internal abstract class AbstractMapViewModeState : IMapViewModeState, IDisposable
    {
        /// <summary>
        /// Name passed to each MapOnlyViewModeTransformation this state creates.
        /// </summary>
        private const string MAP_ONLY_VIEW_MODE_TRANSFORMATION = "MapOnlyViewModeTransformation";

        protected readonly MapScene MapScene;
        private readonly IMapAnimationSettings _animationSettings;
        protected readonly ControllableMapViewController MapViewController;
        /// <summary>
        /// Non-null only while a map-only transformation is prepared or running; it is cleared on
        /// completion and on Dispose.
        /// </summary>
        private MapOnlyViewModeTransformation _mapOnlyViewModeTransformation;
        /// <summary>
        /// Assigned only in the constructor, and only when ShowLinkLines is true; otherwise it
        /// stays null.
        /// </summary>
        protected LinkLineInfo LinkLineInfo { get; }
        public MapViewMode MapViewMode { get; }
        public IMapViewModeState PrevMapViewModeState { get; private set; }
        protected VideoMonitorView VideoMonitorView => MapViewController.VideoMonitorView;
        protected bool IsDisposed { get; private set; }
        /// <summary>
        /// The base constructor reads this, so an override runs before the derived constructor body
        /// and must not depend on fields that body sets.
        /// </summary>
        protected virtual bool ShowLinkLines => false;

        protected AbstractMapViewModeState(MapViewMode mapViewMode, IMapScene mapScene, ControllableMapViewController mapViewController, IMapAnimationSettings animationSettings, IMapViewModeState prevState)
        {
            PrevMapViewModeState = prevState;
            // Clearing the previous state's own PrevMapViewModeState keeps just one previous state
            // reachable; the cast expects the previous state to derive from this class.
            if (prevState != null)
            {
                var prev = prevState as AbstractMapViewModeState;
                prev.PrevMapViewModeState = null;
            }

            MapViewMode = mapViewMode;
            // The scene is stored as the concrete MapScene type, which the rest of the class uses
            // directly.
            MapScene = Guard.ArgumentNotNull(mapScene, nameof(mapScene)) as MapScene;
            MapScene.MapImagePlaneMouseClick += mapScene_MapImagePlaneMouseClick;
            MapViewController = Guard.ArgumentNotNull(mapViewController, nameof(mapViewController));
            _animationSettings = Guard.ArgumentNotNull(animationSettings, nameof(animationSettings));

            // Each subscription here has a matching unsubscription in Dispose.
            VideoMonitorView.MapOverlay.Drawn += videoMonitorView_DrawFinished;
            VideoMonitorView.ChannelCollection.ChannelVideoSourceChanged += channelCollection_ChannelVideoSourceChanged;
            VideoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;

            if (ShowLinkLines)
                LinkLineInfo = new LinkLineInfo(MapScene);

            // Copies the monitor's searching flag into the scene at once, instead of waiting for
            // the first MonitoringModeChanged event.
            updateSearchingState();
        }

        /// <summary>
        /// Switches to the mode with no animation: it clears the transition flag and registers this
        /// state on the scene. For LayoutOnly it also sets the incline to minus half pi.
        /// </summary>
        public virtual void Apply()
        {
            ((GraphicControl)VideoMonitorView).ClippingState = false;
            VideoMonitorView.Substrate.IsImmersionAvailable = true;
            MapScene.IsStateTransitionInProgress = false;
            MapScene.MapViewModeState = this;
            if (MapViewMode == MapViewMode.LayoutOnly)
                MapScene.SetIncline((double)(-Axiom.Math.Utility.HALF_PI), 0, true, null, false);

            // The scene is hidden only in MapOnly mode; for example, LayoutOnly leaves it visible.
            MapScene.IsVisible = MapViewMode != MapViewMode.MapOnly;

            // The plane is resized after the visibility change and before the monitor's view mode
            // is updated.
            MapScene.ResizeMapPlane();
            MapViewController.SetAlignmentOfMapButton();

            VideoMonitorView.ViewMode = new ViewModeAndTransition(MapViewMode);
        }

        /// <summary>
        /// Keeps the scene visible even when the target mode is MapOnly, because an animation runs
        /// during the transition. IsStateTransitionInProgress stays true until an animation
        /// callback resets it.
        /// </summary>
        public virtual void Transit()
        {
            VideoMonitorView.Substrate.IsImmersionAvailable = true;
            MapScene.IsStateTransitionInProgress = true;
            MapScene.IsVisible = true;

            MapScene.MapViewModeState = this;
            MapViewController.SetAlignmentOfMapButton();

            VideoMonitorView.ViewMode = new ViewModeAndTransition(MapViewMode);
        }

        /// <summary>
        /// Has no effect unless a map-only transformation currently exists.
        /// </summary>
        public void UpdateAnimations()
        {
            updateMapOnlyViewModeTransformationKeyFrames();
        }

        public virtual void ProcessVideoCameraMarkerMouseClick(VideoCameraMarkerClickEventArgs videoCameraMarkerClickEventArgs)
        {
        }

        /// <summary>
        /// Overrides should call this so that the event handlers are detached and IsDisposed is
        /// set.
        /// </summary>
        public virtual void Dispose()
        {
            destroyMapOnlyViewModeTransformation();

            VideoMonitorView.MapOverlay.Drawn -= videoMonitorView_DrawFinished;
            VideoMonitorView.ChannelCollection.ChannelVideoSourceChanged -= channelCollection_ChannelVideoSourceChanged;
            VideoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;

            MapScene.MapImagePlaneMouseClick -= mapScene_MapImagePlaneMouseClick;

            IsDisposed = true;
        }

        public void ObjectSelected(object sender, object obj)
        {
            // Acts only when link lines are shown, and only if no selection area is set yet or the
            // selection started on the layout. When the mode passes CorrectMode and the scene is
            // not in edit mode, it moves the map to the marker named for the sender. In every such
            // case it records the layout as the selecting area.
            if (ShowLinkLines)
            {
                if (LinkLineInfo.IsSelectingAreaUndefined() || LinkLineInfo.SelectingArea == LinkLineStartArea.Layout)
                {
                    if (LinkLineInfo.CorrectMode(MapScene.MapViewMode))
                    {
                        if (!MapScene.IsEditMode)
                        {
                            var name = LinkLineInfo.GetName(sender);
                            MapViewController.SetMapWithMarker(name, null);
                        }
                    }

                    LinkLineInfo.SetSelectingArea(LinkLineStartArea.Layout, sender);
                }
            }
        }

        /// <summary>
        /// Safe to call repeatedly, since a null field returns early.
        /// </summary>
        private void destroyMapOnlyViewModeTransformation()
        {
            if (_mapOnlyViewModeTransformation == null)
                return;

            _mapOnlyViewModeTransformation.Dispose();
            _mapOnlyViewModeTransformation = null;
        }

        private void prepareMapOnlyViewModeTransformation()
        {
            if (_mapOnlyViewModeTransformation == null)
            {
                // Projection constraints are removed before the transformation is built so the
                // animation can move the projection.
                MapScene.RemoveXkratorProjectionConstraints();

                // Converts the setting from milliseconds to seconds; for example, 750 gives 0.75.
                var animationTime = _animationSettings.MapOnlyViewModeTransformationTime / 1000f;
                _mapOnlyViewModeTransformation = new MapOnlyViewModeTransformation(MAP_ONLY_VIEW_MODE_TRANSFORMATION, animationTime, MapScene);
                _mapOnlyViewModeTransformation.Completed += mapOnlyViewModeTransformation_Completed;
                setMapOnlyViewModeTransformationKeyFrames();
            }
        }

        /// <summary>
        /// Re-creates the projection constraints and animates the incline. When opening, it starts
        /// from the camera incline. The completion callback clears the transition flag and sets
        /// visibility to the value of opening, so a closing scene is hidden only after the
        /// animation ends.
        /// </summary>
        protected void RunSceneOpeningAnimation(bool opening)
        {
            MapScene.CreateXkratorProjectionConstraints();
            MapScene.SetIncline(opening ? MapScene.GetCameraIncline() : 0, opening ? 0 : 1, true, delegate(bool completed)
            {
                MapScene.IsStateTransitionInProgress = false;
                MapScene.IsVisible = opening;
            }, true);
        }

        /// <summary>
        /// Reuses a running transformation if one exists, then starts it toward map-only mode along
        /// with an incline change to minus half pi.
        /// </summary>
        protected void RunTransformationToMapOnlyView()
        {
            prepareMapOnlyViewModeTransformation();
            _mapOnlyViewModeTransformation.ToMapOnlyMode();
            MapScene.SetIncline((double)(-Axiom.Math.Utility.HALF_PI), 0, true, null, true);
        }

        /// <summary>
        /// Reverses the map-only transformation and returns the incline to the camera incline.
        /// </summary>
        protected void RunTransformationToMapAndLayoutViewFromMapOnlyView()
        {
            prepareMapOnlyViewModeTransformation();
            _mapOnlyViewModeTransformation.ToMapAndLayoutMode();
            MapScene.SetIncline(MapScene.GetCameraIncline(), 0, true, null, true);
        }

        /// <summary>
        /// Hook called when the selected channel's video source changes; it does nothing in the
        /// base class.
        /// </summary>
        protected virtual void OnSelectedCameraChangedOnLayout()
        {
        }

        /// <summary>
        /// Hook called when the map image plane is clicked; it does nothing in the base class.
        /// </summary>
        protected virtual void ResetCameraSelection()
        {
        }

        private void updateMapOnlyViewModeTransformationKeyFrames()
        {
            if (_mapOnlyViewModeTransformation == null)
                return;

            setMapOnlyViewModeTransformationKeyFrames();
        }

        /// <summary>
        /// The map-only key frame shifts the projection rectangle one unit to y = -1, while the
        /// layout key frame keeps it at the origin. SetKeyFrames receives the layout frame first.
        /// </summary>
        private void setMapOnlyViewModeTransformationKeyFrames()
        {
            var mapOnlyViewModeTransformationKeyFrameState = new MapOnlyViewModeTransformationKeyFrameState {XkratorProjection = new RectangleF(0, -1, 1, 1)};

            var layoutViewModeTransformationKeyFrameState = new MapOnlyViewModeTransformationKeyFrameState {XkratorProjection = new RectangleF(0, 0, 1, 1)};

            _mapOnlyViewModeTransformation.SetKeyFrames(layoutViewModeTransformationKeyFrameState, mapOnlyViewModeTransformationKeyFrameState);
        }

        /// <summary>
        /// Finishing the animation disposes it and ends the transition, so the next call to prepare
        /// builds a fresh one.
        /// </summary>
        private void mapOnlyViewModeTransformation_Completed(object sender, EventArgs args)
        {
            destroyMapOnlyViewModeTransformation();
            MapScene.IsStateTransitionInProgress = false;
        }

        private void channelCollection_ChannelVideoSourceChanged(object sender, Framework.Utility.DataEventArgs<Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel> e)
        {
            // Only a change on the currently selected channel reaches the hook.
            if (VideoMonitorView.ChannelCollection.SelectedChannel == e.Data)
                OnSelectedCameraChangedOnLayout();
        }

        private void mapScene_MapImagePlaneMouseClick(object sender, Framework.Utility.ChainedMouseEventArgs e)
        {
            ResetCameraSelection();
        }

        private void videoMonitorView_DrawFinished(object sender, EventArgs e)
        {
            // LinkLineInfo is null when link lines are off, so nothing is drawn in that case.
            LinkLineInfo?.Draw(MapViewController);
        }

        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            updateSearchingState();
        }

        private void updateSearchingState()
        {
            MapScene.IsSearchingOn = VideoMonitorView.IsSearchingOn;
        }
    }
}
