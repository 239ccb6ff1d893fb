using global::System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The controller of a camera's marker (beside the other marker controllers of MapController.cs): the marker shows
    /// the camera's state, and while its video is on (ConnectLive, or a state that asks for video) the camera's live
    /// stream plays in the marker's video frame and sector.
    /// </summary>
    public class VideoCameraController : MarkerController<IVideoCameraMarker, IVideoCameraMarkerEntity, ICamera, ICameraAdapter>, IVideoCameraController
    {
        private readonly IVideoCameraContextMenuProcessor _contextMenuProcessor;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        private readonly bool _onlyViewOnArm;
        private readonly bool _isConstructed;
        private int? _viewportId;

        public VideoCameraController(
            IVideoCameraMarker marker,
            ICameraAdapter cameraAdapter,
            IBusinessLayerProvider businessLayerProvider,
            IMapScene mapScene,
            IVideoCameraContextMenuProcessor contextMenuProcessor,
            IVideoMonitorModelProxy videoMonitorModel,
            IVideoMonitorView videoMonitorView,
            bool onlyViewOnArm,
            IMap map)
            : base(marker, cameraAdapter, businessLayerProvider, videoMonitorView, mapScene, map)
        {
            _contextMenuProcessor = contextMenuProcessor;
            _videoMonitorModel = videoMonitorModel;
            _onlyViewOnArm = onlyViewOnArm;
            _isConstructed = true;

            // The base constructor runs before onlyViewOnArm is known here, so the marker entity is made now.
            CreateAndSetupMarkerEntity(Map, Marker);
            UpdateMarkerTitleAndToolTip();
            OnUpdateMarkerState();
        }

        protected override void CreateAndSetupMarkerEntity(IMap map, IVideoCameraMarker marker)
        {
            if (_isConstructed)
                base.CreateAndSetupMarkerEntity(map, marker);
        }

        protected override ICamera GetComponent(string componentName) => ComponentAdapter?.Camera;

        protected override IVideoCameraMarkerEntity CreateMarkerEntity(IMap map, IVideoCameraMarker marker) =>
            MapScene.CreateCameraMarkerEntity(map, marker, _onlyViewOnArm);

        /// <summary>
        /// The marker takes the camera's state; the live video follows whether the state shows video.
        /// </summary>
        public override void OnUpdateMarkerState()
        {
            if (IsDisposed || MarkerEntity == null)
                return;

            var state = ComponentAdapter.GetVideoCameraState(MapScene.MapViewMode, MapScene.IsSearchingOn, Marker.VideoOn);
            MarkerEntity.UpdateState(state);
            if (state.IsVideoOn && (!_onlyViewOnArm || state.IsArmed))
                ConnectLive();
            else
                disconnectLive();
        }

        /// <summary>
        /// Plays the camera's live stream in the marker (once; a connected marker stays as it is).
        /// </summary>
        public void ConnectLive()
        {
            if (IsDisposed || MarkerEntity == null || ComponentAdapter == null || _viewportId.HasValue)
                return;

            var model = _videoMonitorModel.Model;
            var size = MarkerEntity.DefaultVideoFrameSize;
            var viewportId = model.RegisterSource(ComponentAdapter, size, out _);
            var videoData = model.ConnectToDisplayStream(viewportId, size, CameraStreamResolution.Low);
            _viewportId = viewportId;
            MarkerEntity.VideoFrameData = videoData;
            MarkerEntity.PanomorphVideoData = videoData;
        }

        private void disconnectLive()
        {
            if (!_viewportId.HasValue)
                return;

            if (MarkerEntity != null)
            {
                MarkerEntity.VideoFrameData = null;
                MarkerEntity.PanomorphVideoData = null;
            }
            _videoMonitorModel.Model.DisconnectViewport(_viewportId.Value);
            _viewportId = null;
        }

        public override void RemoveMarkerFromScene()
        {
            if (IsDisposed)
                return;

            MapScene.RemoveVideoCamera(Marker.ComponentName);
        }

        public override void ShowContextMenu(Point mouseLocation)
        {
            if (IsDisposed || _contextMenuProcessor == null)
                return;

            _contextMenuProcessor.Show(Marker.ComponentName, mouseLocation);
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            disconnectLive();
            base.Dispose();
        }
    }
}
