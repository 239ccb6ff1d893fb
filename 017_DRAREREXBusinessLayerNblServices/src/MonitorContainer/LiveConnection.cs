/*
 * Represents one live video connection on a monitor. The constructor takes a video texture for the
 * camera from the texture manager and captures it. Connect derives the stream, buffer, decimation
 * and viewport parameters and hands them to the monitor under this connection's id. Adding or
 * removing metadata also registers or unregisters it with the monitor's live metadata calls.
 * Dispose releases the texture, collects the main viewport and every metadata viewport before the
 * base clears its list, and then disconnects all of those viewports.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using GlobalConsts = DRAREREX.Framework.BaseUtils.GlobalConsts;
using MathHelper = DRAREREX.Framework.Utility.MathHelper;

namespace DRAREREX.BusinessLayer.NblServices.MonitorContainer
{
    public class LiveConnection : MultimediaConnection, ILiveConnection
    {
        #region Сonstructor

        public LiveConnection(IMonitorContainer monitor, GrabberChannelWithQuality channel, int viewportId, ICameraAdapter camera) : base(monitor)
        {
            _cameraAdapter = camera;
            ChannelQuality = channel;
            ViewportId = viewportId;

            Texture = ServiceLocator.GetInstance<ITextureManager>().CreateVideoTexture(_cameraAdapter.Identity);
            Texture.CaptureTexture(nameof(LiveConnection));
        }
        #endregion

        #region Public methods

        // Establish connection to specified server domain
        // viewport - info for specified viewport
        // if viewport doesn't specified, then use default viewport info
        public void Connect(Size screenSize,  Size viewportSize, float greenStreamScaleRatio)
        {
            // A disposed connection, or a texture that exists but is not yet initialized, makes
            // Connect return without connecting.
            if (Disposed || Texture?.IsInitialized == false)
                return;

            var stream = ChannelQuality.StreamResolution.ToEStream();
            // A disabled buffer gives 0; otherwise the camera's buffer size is passed through
            // FitToInterval(0, 3000).
            var bufferSize = _cameraAdapter.BufferEnabled ? _cameraAdapter.BufferSize.FitToInterval(0, 3000) : 0;
            // Decimation is requested only when panomorph is off and the UI option is on.
            var activateDecimation = !_cameraAdapter.PanomorphSettings.IsPanomorphOn && ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ActivateImageDecimation;
            var identicalDeinterlace = 0;
            // Example: with a disabled buffer and a connection that needs NAT traversal, the delay
            // is 3000. With a buffer size of 500, the delay is 500 either way.
            var bufferDelay = bufferSize == 0 && (_cameraAdapter.Root.Connection?.NeedTraverseNAT ?? false) ? 3000 : bufferSize;
            // A zero width falls back to the default viewport width, and larger widths are capped
            // at 32767; for example, 40000 becomes 32767. The height below follows the same rule.
            var viewportSizeWidth = viewportSize.Width == 0 ? GlobalConsts.DEFAULT_VIEW_PORT_SIZE.Width : Math.Min(viewportSize.Width, 32767);
            var viewportSizeHeight = viewportSize.Height == 0 ? GlobalConsts.DEFAULT_VIEW_PORT_SIZE.Height : Math.Min(viewportSize.Height, 32767);
            VideoRenderToTextureParams portParams = new VideoRenderToTextureParams(viewportSizeWidth, viewportSizeHeight, (int)Texture.Id, activateDecimation, stream, screenSize.Width, screenSize.Height, greenStreamScaleRatio);
            Monitor.ConnectLive(ConnectionId, ViewportId, ChannelQuality.GrabberChannel.LiveAddress, identicalDeinterlace, bufferDelay, portParams);
        }

        public override void AddMetadata(IVideoMetadata data)
        {
            base.AddMetadata(data);
            // The monitor registration uses the viewport, live address and port params carried by
            // the metadata itself.
            Monitor.AddMetadataLive(ConnectionId, data.ViewportId, data.LiveAddress, data.PortParams);
        }

        public override void RemoveMetadata(int viewport)
        {
            // The entry is looked up before the base removes it, because the monitor call needs
            // its ViewportId. An unknown viewport does nothing.
            var metadata = GetMetadataById(viewport);
            if (metadata == null)
                return;

            base.RemoveMetadata(viewport);
            Monitor.RemoveMetadataLive(metadata.ViewportId);
        }

        public void DetachTexture()
        {
            // The texture is released under the same tag it was captured with in the constructor.
            Texture?.ReleaseTexture(nameof(LiveConnection));
            Texture = null;            
        }

        public override void Dispose()
        {
            if (Disposed)
                return;
            DetachTexture();
            // GetAllViewports is a lazy query over the metadata list, which base.Dispose clears.
            // ToArray takes the ids first; otherwise only ViewportId would reach DisconnectLive.
            int[] allViewports = GetAllViewports(new[] { ViewportId }).ToArray();
            base.Dispose();
            Monitor.DisconnectLive(ConnectionId, allViewports);
        }
        #endregion

        #region Proprerties

        public GrabberChannelWithQuality ChannelQuality { get; }
        #endregion

        #region Private fields

        private readonly ICameraAdapter _cameraAdapter;
        #endregion

        public IVideoTexture Texture
        {
            get;
            private set;
        }
        public int ViewportId { get; }
    }
}
