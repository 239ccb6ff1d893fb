/*
 * Map view mode that shows the map together with the layout of video channels and keeps selection
 * in step between them. The constructor subscribes to four events that Dispose removes. A camera
 * picked in the scene selects its channel in the layout, and a channel selected in the layout
 * selects its camera in the scene; both directions run through the shared _guard. Link lines start
 * from the side the selection came from, and Transit picks an opening or transformation animation
 * from the previous mode.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.MapViewModeStates
{
    /// <summary>
    /// Состояние "карта + планировка"
    /// </summary>
    internal class MapAndLayoutState : AbstractMapViewModeState
    {
        #region Fields

        /// <summary>
        /// Shared by scene_CameraSelected and OnSelectedCameraChangedOnLayout. Each of them calls
        /// into the other side's selection (SelectVideoChannel, SetSelectedVideoCamera).
        /// </summary>
        private NoRecursionGuard _guard;

        #endregion

        #region Constructor, Destructor

        /// <summary>
        /// Each handler attached here is detached in Dispose; adding a subscription means adding
        /// its removal there.
        /// </summary>
        public MapAndLayoutState(IMapScene mapScene, ControllableMapViewController mapViewController, IMapAnimationSettings animationSettings, IMapViewModeState prevState)
            : base(MapViewMode.MapAndLayout, mapScene, mapViewController, animationSettings, prevState)
        {
            MapViewController.CameraAdapterZoneArmedStateChanged += mapViewController_CameraAdapterZoneArmedStateChanged;
            MapScene.CameraSelected += scene_CameraSelected;
            VideoMonitorView.ChannelCollection.SelectedChannelMouseClick += channelCollection_SelectedChannelMouseClick;
            VideoMonitorView.ChannelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Channels are made visible first, and scene entities follow that same flag. The curtain,
        /// constraints and base.Apply run only when both Curtain and MapPlane exist; otherwise
        /// base.Apply is skipped.
        /// </summary>
        public override void Apply()
        {
            MapViewController.VideoMonitorView.VideoChannelsVisible = true;

            setEntitiesVisibleInMapAndLayoutMode(MapViewController.VideoMonitorView.VideoChannelsVisible);
            if (MapScene.Curtain != null && MapScene.MapPlane != null)
            {
                MapScene.Curtain.IsVisible = true;
                if (MapScene.MapPlane.MapImage != null)
                {
                    MapScene.MapPlane.MapImage.BackgroundVisible = true;
                }
                MapScene.CreateXkratorProjectionConstraints();
                base.Apply();
            }
        }

        /// <summary>
        /// The map background and video channels are turned on before base.Transit, ahead of the
        /// animation chosen below.
        /// </summary>
        public override void Transit()
        {
            if (MapScene.MapPlane != null)
            {
                MapScene.MapPlane.MapImage.BackgroundVisible = true;
            }
            MapViewController.VideoMonitorView.VideoChannelsVisible = true;
            base.Transit();
            // With no previous state, or from the layout alone (whose scene is closed), the opening
            // animation plays; any mode other than these or MapOnly gets no transition animation.
            MapViewMode? prevMode = PrevMapViewModeState?.MapViewMode;

            switch (prevMode)
            {
                case null:
                case MapViewMode.LayoutOnly:
                    {
                        RunSceneOpeningAnimation(true);
                        break;
                    }

                case MapViewMode.MapOnly:
                    {
                        RunTransformationToMapAndLayoutViewFromMapOnlyView();
                    }
                    break;
            }
        }

        /// <summary>
        /// Acts only when the clicked marker belongs to the selected channel's camera, panomorph is
        /// on, the camera is not ceiling-mounted and a sector hit point exists. The channel is then
        /// moved to that point and Trapped is set.
        /// </summary>
        public override void ProcessVideoCameraMarkerMouseClick(VideoCameraMarkerClickEventArgs videoCameraMarkerClickEventArgs)
        {
            IVideoChannel videoChannel = MapViewController.VideoMonitorView.ChannelCollection.SelectedChannel;
            if (videoChannel?.Camera.Camera != null && videoChannel.Camera.Name == videoCameraMarkerClickEventArgs.CameraName)
            {
                if (videoChannel.Camera.PanomorphSettings.IsPanomorphOn
                    && videoChannel.Camera.PanomorphSettings.PanomorphCameraPosition != PanomorphCameraPosition.Ceiling)
                {
                    if (videoCameraMarkerClickEventArgs.CameraSectorHitPoint.HasValue)
                    {
                        PointF point = new PointF(videoCameraMarkerClickEventArgs.CameraSectorHitPoint.Value.X, videoCameraMarkerClickEventArgs.CameraSectorHitPoint.Value.Y);
                        videoChannel.ExecuteMoveToPoint(point);
                        videoCameraMarkerClickEventArgs.Trapped = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are detached only on the first call, while base.Dispose runs on every call.
        /// </summary>
        public override void Dispose()
        {
            if (!IsDisposed)
            {
                MapScene.CameraSelected -= scene_CameraSelected;
                MapViewController.CameraAdapterZoneArmedStateChanged -= mapViewController_CameraAdapterZoneArmedStateChanged;
                VideoMonitorView.ChannelCollection.SelectedChannelMouseClick -= channelCollection_SelectedChannelMouseClick;
                VideoMonitorView.ChannelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
            }
            base.Dispose();
        }

        protected override void ResetCameraSelection()
        {
            MapScene.RemoveSelectionExcept(null);
        }

        private void setEntitiesVisibleInMapAndLayoutMode(bool visible)
        {
            MapScene.SetVisibleEntities(visible);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Picks a channel whose camera is in the zone, preferring a selected one. With channels A
        /// and B in the zone and B selected, B is used; with none selected, A is used; with none in
        /// the zone, nothing changes.
        /// </summary>
        private void mapViewController_CameraAdapterZoneArmedStateChanged(object sender, DataEventArgs<ISecuredZoneProxy> e)
        {
            ISecuredZoneProxy zone = e.Data;
            var videoChannels = VideoMonitorView.ChannelCollection.Channels.Where(channel => channel.Camera != null && channel.Camera.Zone == zone);
            IVideoChannel videoChannel = videoChannels.FirstOrDefault(channel => channel.View.IsSelected) ?? videoChannels.FirstOrDefault();

            if (videoChannel != null)
            {
                LinkLineInfo.SetSelectingArea(LinkLineStartArea.Layout, videoChannel);
            }
        }

        /// <summary>
        /// A camera chosen in the scene selects its channel in the layout. The event is ignored
        /// until the scene is ready.
        /// </summary>
        private void scene_CameraSelected(object sender, DataEventArgs<string> e)
        {
            _guard.Exec(() => {
                if (!MapViewController.IsSceneReady())
                {
                    return;    
                }

                // Matches by camera name among channels with a non-null Camera.Camera; only the
                // first match is used.
                var selectedVideoChannel = VideoMonitorView.ChannelCollection.Channels.FirstOrDefault(c => c.Camera.Camera != null && c.Camera.Name == e.Data);

                // A hidden or unknown channel clears the layout selection and the link-line start,
                // so no line is drawn to it.
                if (selectedVideoChannel != null && selectedVideoChannel.View.IsVisible)
                {
                    LinkLineInfo.SetSelectingArea(LinkLineStartArea.Map, selectedVideoChannel);
                    VideoMonitorView.SelectVideoChannel(selectedVideoChannel);
                }
                else
                {
                    VideoMonitorView.DeselectVideoChannel();
                    LinkLineInfo.SetSelectingAreaUndefined();
                }
            });
        }

        /// <summary>
        /// Clicking the already selected channel starts a link line from the layout, but only when
        /// the scene is ready and no start area is set yet. Auto-zoom is stopped before the scene
        /// camera is selected.
        /// </summary>
        private void channelCollection_SelectedChannelMouseClick(object sender, global::System.EventArgs e)
        {
            if (MapViewController.IsSceneReady() && LinkLineInfo.IsSelectingAreaUndefined())
            {
                IVideoChannel videoChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
                if (videoChannel?.Camera != null)
                {
                    string camName = videoChannel.Camera.Name;
                    MapScene.StopAutoZoomAnimation();
                    LinkLineInfo.SetSelectingArea(LinkLineStartArea.Layout, videoChannel);
                    MapScene.SetSelectedVideoCamera(camName);
                }
            }
        }

        private void channelCollection_SelectedChannelChanged(object sender, global::System.EventArgs e)
        {
            OnSelectedCameraChangedOnLayout();
        }

        /// <summary>
        /// Layout to scene: a selected channel with a camera is reported to ObjectSelected and
        /// selected in the scene. Otherwise the scene selection and the link-line start are
        /// cleared.
        /// </summary>
        protected override void OnSelectedCameraChangedOnLayout()
        {
            _guard.Exec(() =>
            {
                if (MapViewController.IsSceneReady())
                {
                    IVideoChannel videoChannel = VideoMonitorView.ChannelCollection.SelectedChannel;
                    if (videoChannel?.Camera.Camera != null)
                    {
                        this.MapScene.StopAutoZoomAnimation();
                        this.ObjectSelected(videoChannel, videoChannel);
                        this.MapScene.SetSelectedVideoCamera(videoChannel.Camera.Name);
                    }
                    else
                    {
                        MapScene.RemoveSelectionExcept(null);
                        LinkLineInfo.SetSelectingAreaUndefined();
                    }
                }
            });
        }

        /// <summary>
        /// Link lines are drawn in this mode.
        /// </summary>
        protected override bool ShowLinkLines => true;

        #endregion
    }
}
