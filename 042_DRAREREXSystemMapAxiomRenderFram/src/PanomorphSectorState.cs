/*
 * Dewarps a fisheye or panomorph camera image for one camera sector on the map, renders the video
 * as a texture and exposes the dewarped mesh as position/UV pairs plus an index array. A proxy
 * holds whichever dewarp controller the current settings call for. ReinitSettings swaps that
 * controller when the lens type changes, starts it if it is not running, and otherwise passes on
 * changed settings. Texture updates initialize the model lazily and keep its output buffer sized
 * to the scene or to the video. The controller's vertex-data event rebuilds Vertexes and raises
 * VertexArrayUpdated, and PanomorphSupportUpdated fires whenever support is checked again.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using static DRAREREX.Framework.BaseUtils.Guard;

    internal class PanomorphSectorState : VideoTextureRenderer, IPanomorphSectorState
    {
        private readonly CameraSector _cameraSector;
        private readonly PanomorphControllerProxy _panomorphWrapperProxy;
        /// <summary>
        /// Null until the first controller is created, which forces a switch on the first
        /// ReinitSettings; true means the fisheye controller, false the panomorph one.
        /// </summary>
        private bool? _isFisheyeDewarper;

        public event EventHandler VertexArrayUpdated;
        public event EventHandler PanomorphSupportUpdated;

        #region Public properties

        /// <summary>
        /// Returns the same readonly proxy instance across controller switches, so outside
        /// references to DewarpController stay the same object.
        /// </summary>
        public IDewarpController DewarpController => _panomorphWrapperProxy;

        public IList<Pair<Vector3, Vector2>> Vertexes { get; private set; }

        public int[] Indexes => DewarpController.IndexArray;

        public bool IsPanomorphSupported { get; private set; }

        public IImmervisionPanomorphSettings PanomorphSettings { get; set; }

        #endregion

        public PanomorphSectorState(IMapScene scene, IVideoData videoData, CameraSector cameraSector)
            : base(scene, videoData)
        {
            _cameraSector = Guard.ArgumentNotNull(cameraSector, nameof(cameraSector));
            _panomorphWrapperProxy = new PanomorphControllerProxy();

            ReinitSettings();
        }

        public void ReinitSettings()
        {
            // Worked out before the property is overwritten; comparing afterwards would always
            // find the values identical.
            var isSettingsChanged = !VideoData.CameraAdapter.PanomorphSettings.Equals(PanomorphSettings);

            PanomorphSettings = VideoData.CameraAdapter.PanomorphSettings;
            switchDewarpControllerIfNeeded();

            // A controller that is not running gets its settings inside startDewarpController, so
            // the SetPanomorphSettings below is only needed for one that is already running.
            if (!DewarpController.IsStarted)
            {
                startDewarpController();
                return;
            }

            if (isSettingsChanged)
            {
                DewarpController.SetPanomorphSettings(PanomorphSettings);
                // Passing true keeps the model counted as usable and rechecks only the view type
                // and the camera position.
                updatePanomorphSupported(true);
            }
        }

        private void tryInitialize()
        {
            // The first initialization passes true, while the resize path in OnTextureUpdated
            // passes false; the result feeds IsPanomorphSupported.
            var initialized = DewarpController.InitializeModel(
                VideoData.Texture,
                getNormalizedOutputBufferSize(),
                true);

            updatePanomorphSupported(initialized);
        }

        private void panomorphWrapper_PanomorphVertexDataUpdated(object sender, EventArgs e)
        {
            loadVertexData();
        }

        private void loadVertexData()
        {
            // Vertex events that arrive before the model is initialized are ignored, so Vertexes
            // keeps its previous value, which is null before the first load.
            if (!DewarpController.IsInitialized)
            {
                return;
            }

            var flipY = VideoData.Texture.FlipY;

            // Each position is scaled by the length of the sector's view direction, and V is
            // flipped when the texture's FlipY is set, so for example v = 0.25 becomes 0.75.
            Vertexes = DewarpController.VertexArray
                .Select(vertex3D => new Pair<Vector3, Vector2>
                {
                    First = new Vector3(vertex3D.x, vertex3D.y, vertex3D.z) * _cameraSector.FieldOfView.Direction.Length,
                    Second = new Vector2(vertex3D.u, flipY ? 1 - vertex3D.v : vertex3D.v)
                })
                .ToList();

            CallHelper.Call(this, VertexArrayUpdated);
        }

        protected override void OnTextureUpdated(bool isVideoSizeChanged)
        {
            // Each texture update retries initialization until it succeeds; the output buffer is
            // adjusted only after the model exists.
            if (!DewarpController.IsInitialized)
            {
                tryInitialize();
                return;
            }

            updatePanomorphImmerVisionWrapperOutputBuffer();

            // After a video size change, InitializeModel runs again after the buffer update so the
            // model picks up the new texture dimensions.
            if (isVideoSizeChanged)
            {
                DewarpController.InitializeModel(VideoData.Texture, getNormalizedOutputBufferSize(), false);
            }
        }

        private void updatePanomorphImmerVisionWrapperOutputBuffer()
        {
            var normalizedSize = getNormalizedOutputBufferSize();

            // The sector's immersive viewport size is kept equal to the controller's output size,
            // and both are written only when the size changes.
            if (DewarpController.OutputVideoSize != normalizedSize)
            {
                _cameraSector.PanomorphImmersiveViewportSize = normalizedSize;
                DewarpController.SetOutputBuffer(normalizedSize);
            }
        }

        private Size getNormalizedOutputBufferSize()
        {
            // With the immersive view on, output uses the scene's pixel size; otherwise it uses
            // the video's own size.
            return _cameraSector.IsPanomorphImmersiveViewEnabled
                ? _cameraSector.Scene.SizeInPixels
                : VideoSize;
        }

        private void updatePanomorphSupported(bool isPanomorphSupported)
        {
            // Support needs a successful model plus the PTZ view type and ceiling mounting; any
            // other settings give false, and the event is raised either way.
            IsPanomorphSupported = isPanomorphSupported &&
                                   PanomorphSettings.ViewType == PanomorphViewType.PTZ &&
                                   PanomorphSettings.PanomorphCameraPosition == PanomorphCameraPosition.Ceiling;

            CallHelper.Call(this, PanomorphSupportUpdated);
        }

        #region FishEyeDewarper/PanomorphDewarper switching

        private bool isFishEyeDewarperNeeded()
        {
            return PanomorphSettings.IsPanomorphOn && PanomorphSettings.PanomorphCameraLensType.IsFishEye;
        }

        private bool isPanomorphDewarperNeeded()
        {
            return PanomorphSettings.IsPanomorphOn && PanomorphSettings.PanomorphCameraLensType.IsPanomorph;
        }

        private bool isNeedToSwitchDewarper()
        {
            // Switches when no controller exists yet, or when the current kind differs from the
            // one the settings need. With panomorph off, neither check holds, so an existing
            // controller of either kind is kept.
            return _isFisheyeDewarper == null || _isFisheyeDewarper.Value && isPanomorphDewarperNeeded() ||
                   !_isFisheyeDewarper.Value && isFishEyeDewarperNeeded();
        }

        private void createFishEyeDewarper()
        {
            _isFisheyeDewarper = true;
            _panomorphWrapperProxy.SetDewarpController(new FishEyeDewarpController());
        }

        private void createPanomorphDewarper()
        {
            _isFisheyeDewarper = false;
            _panomorphWrapperProxy.SetDewarpController(new PanomorphImmerVisionWrapper());
        }

        private void startDewarpController()
        {
            DewarpController.SetPanomorphSettings(PanomorphSettings);
            DewarpController.Start();
            // This subscription pairs with the unsubscribe in stopDewarpController, and both go
            // through the proxy.
            DewarpController.PanomorphVertexDataUpdated += panomorphWrapper_PanomorphVertexDataUpdated;
        }

        private void switchDewarpControllerIfNeeded()
        {
            if (!isNeedToSwitchDewarper())
            {
                return;
            }

            // The old controller is stopped and unsubscribed before it is replaced, so its vertex
            // events no longer reach this object.
            stopDewarpController();

            // Any case that does not need fisheye gets the panomorph controller, including a first
            // call with panomorph off.
            if (isFishEyeDewarperNeeded())
            {
                createFishEyeDewarper();
            }
            else
            {
                createPanomorphDewarper();
            }
        }

        private void stopDewarpController()
        {
            // Skipping a controller that is not running avoids stopping it twice and removing a
            // handler that was never added.
            if (!DewarpController.IsStarted)
            {
                return;
            }
            DewarpController.Stop();
            DewarpController.PanomorphVertexDataUpdated -= panomorphWrapper_PanomorphVertexDataUpdated;
        }

        #endregion

        protected override void dispose(bool disposeManagedResources)
        {
            // The controller is stopped only on explicit disposal, and only while the object is
            // not already disposed.
            if (!IsDisposed && disposeManagedResources)
            {
                stopDewarpController();
            }

            base.dispose(disposeManagedResources);
        }
    }
}
