/*
 * Creates the video UI controls: host and camera status views, alarm and event views, boards and
 * their editors, board and channel containers, folder selectors, the alert panel, the monitor
 * view, map views and camera preview frames. Each method builds a new control on every call,
 * giving it a renderer and, for most, the wrapped UI controls factory. Some take their renderer
 * from that factory, others construct a GraphicControlRenderer directly. A camera preview follows
 * a fixed order: register the camera with the monitor model to get a viewport id and video data,
 * connect the display stream to that viewport, then wrap the same video data in a video frame. A
 * null camera yields viewport id -1 and no frame.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using DRAREREX.Framework.UI.GraphicControls.TelemetryPanel;
using DRAREREX.System.Map;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Renderers;
using DRAREREX.System.Video.Controls.AlertPanel;
using DRAREREX.System.Video.Controls.FolderSelector;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Controls.Monitor.Board.StatusView;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.OpenGL.Renderers;
using System.Drawing;

namespace DRAREREX.System.Video.Factories
{
    public partial class VideoControlsFactory : IVideoControlsFactory
    {
        #region Properties

        /// <summary>
        /// The wrapped UI factory supplies renderers and base controls; nearly every control
        /// created here receives it, and it is set once and never null.
        /// </summary>
        public IUIControlsFactory ControlsFactory { get; }

        #endregion Properties

        #region Constructors

        public VideoControlsFactory(IUIControlsFactory controlsFactory)
        {
            ControlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The three host status views differ only in the class built; each gets its own renderer
        /// from the wrapped factory.
        /// </summary>
        public IHostStatusView CreateHostStatusViewText()
        {
            return new HostStatusViewText(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IHostStatusView CreateHostStatusViewImageAndText()
        {
            return new HostStatusViewImageAndText(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IHostStatusView CreateHostStatusViewImage()
        {
            return new HostStatusViewImage(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        /// <summary>
        /// The two flags are passed straight through to the alarm view.
        /// </summary>
        public IAlarmView CreateAlarmView(IAlarmInfo alarm, bool onReviewLayout, bool isBlink)
        {
            return new AlarmView(alarm, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, onReviewLayout, isBlink);
        }

        public IEventView CreateEventView(ISystemEvent eventValue, BoardViewState viewState)
        {
            return new EventView(eventValue, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, viewState);
        }

        public IStatusBoardEditor CreateStatusBoardEditor()
        {
            return new StatusBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IStatusBoard CreateStatusBoard(string skinId)
        {
            return new StatusBoard(skinId, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IAlarmBoard CreateAlarmBoard(string skinId)
        {
            return new AlarmBoard(skinId, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IEventBoard CreateEventBoard(string skinId)
        {
            return new EventBoard(skinId, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IMessageBoard CreateMessageBoard(IVideoMonitorModelProxy model)
        {
            return new MessageBoard(model, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IWebBoard CreateWebBoard(WebEngine engine)
        {
            return new WebBoard(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, engine);
        }

        public IBaseBoard CreateBaseBoard()
        {
            return new BaseBoard(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IBaseBoardEditor CreateBaseBoardEditor()
        {
            return new BaseBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IAlarmBoardEditor CreateAlarmBoardEditor()
        {
            return new AlarmBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IEventBoardEditor CreateEventBoardEditor()
        {
            return new EventBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IMessageBoardEditor CreateMessageBoardEditor()
        {
            return new MessageBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public IWebBoardEditor CreateWebBoardEditor()
        {
            return new WebBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public ICounterBoardEditor CreateCounterBoardEditor()
        {
            return new CounterBoardEditor(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        public ICounterBoard CreateCounterBoard()
        {
            return new CounterBoard(ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        /// <summary>
        /// Both skin ids are forwarded unchanged; board builders pass their container skin id and a
        /// name label skin id here.
        /// </summary>
        public IBoardContainer CreateBoardContainer(string containerSkiId, string nameLabelSkinId)
        {
            return new BoardContainer(containerSkiId, nameLabelSkinId, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory);
        }

        /// <summary>
        /// Unlike the host status views, the camera status views get a GraphicControlRenderer
        /// constructed here rather than one from the wrapped factory.
        /// </summary>
        public ICameraStatusView CreateCameraStatusViewText()
        {
            return new CameraStatusViewText(new GraphicControlRenderer(), ControlsFactory);
        }

        public ICameraStatusView CreateCameraStatusViewImageAndText()
        {
            return new CameraStatusViewImageAndText(new GraphicControlRenderer(), ControlsFactory);
        }

        public ICameraStatusView CreateCameraStatusViewImage()
        {
            return new CameraStatusViewImage(new GraphicControlRenderer(), ControlsFactory);
        }

        public IFolderSelectorView CreateFolderSelectorView(bool isTopPanel)
        {
            // One branch is cast to IFolderSelectorView so both branches of the conditional share
            // a type; true gives the top panel view, false the side panel view.
            return isTopPanel
                ? new FolderSelectorTopPanelView(new GraphicControlRenderer(), ControlsFactory) as IFolderSelectorView
                : new FolderSelectorSidePanelView(new GraphicControlRenderer(), ControlsFactory);
        }

        public IAlertPanel CreateAlertPanel(string skinId)
        {
            // The alert panel takes the controls factory before the renderer, the reverse of the
            // other controls here.
            return new AlertPanel(skinId, ControlsFactory, new GraphicControlRenderer());
        }

        public IVideoMonitorView CreateVideoMonitorView(IUIOptions uiOptions)
        {
            // The monitor view receives this factory itself rather than the wrapped UI factory,
            // along with the UI options.
            return new VideoMonitorView(this, new GraphicControlRenderer(), uiOptions);
        }

        public IChannelContainer CreateChannelContainer(ISubstrate substrate)
        {
            // Besides the usual renderer, the channel container gets a
            // PossibleFixingCellBoundsRenderer of its own.
            return new ChannelContainer(substrate, new PossibleFixingCellBoundsRenderer(), new GraphicControlRenderer(), ControlsFactory);
        }

        public IMapView CreateMapView()
        {
            // Each map view gets its own new loading view from CreateMapLoadingView.
            return new MapView(new GraphicControlRenderer(), ControlsFactory, CreateMapLoadingView());
        }

        public IMapLoadingView CreateMapLoadingView()
        {
            return new MapLoadingView(new GraphicControlRenderer(), ControlsFactory);
        }

        /// <summary>
        /// Overload without a watermark: it forwards null as the watermark renderer to the full
        /// overload.
        /// </summary>
        public IVideoFrame PreparePreviewForCamera(
            ICameraAdapter cameraAdapter,
            IVideoMonitorModelProxy videoMonitorModel,
            Size previewSize,
            VideoStreamParams streamParams,
            bool showCameraTransform,
            out int viewportId)
        {
            return PreparePreviewForCamera(
                cameraAdapter,
                videoMonitorModel,
                previewSize,
                streamParams,
                showCameraTransform,
                null,
                out viewportId);
        }

        public IVideoFrame PreparePreviewForCamera(
            ICameraAdapter cameraAdapter,
            IVideoMonitorModelProxy videoMonitorModel,
            Size previewSize,
            VideoStreamParams streamParams,
            bool showCameraTransform,
            IWatermarkRenderer watermarkRenderer,
            out int viewportId)
        {
            // A null camera gives viewport id -1 and a null frame, and the monitor model is never
            // touched; callers must check for -1 or null.
            if (cameraAdapter == null)
            {
                viewportId = -1;

                return null;
            }

            // The private method repeats the null check, so its contract holds whichever public
            // overload calls it.
            return preparePreviewForCamera(cameraAdapter, videoMonitorModel, previewSize, streamParams, showCameraTransform, watermarkRenderer, out viewportId);
        }

        public ITelemetryPanel CreateFakeTelemetryPanel()
        {
            // The placeholder panel gets an empty string and only the layer factory of the wrapped
            // factory, not the factory itself.
            return new DummyTelemetryPanel(string.Empty, new GraphicControlRenderer(), ControlsFactory.LayerFactory);
        }

        private IVideoFrame preparePreviewForCamera(
            ICameraAdapter cameraAdapter,
            IVideoMonitorModelProxy videoMonitorModel,
            Size previewSize,
            VideoStreamParams streamParams,
            bool showCameraTransform,
            IWatermarkRenderer watermarkRenderer,
            out int viewportId)
        {
            if (cameraAdapter == null)
            {
                viewportId = -1;

                return null;
            }

            // Registration must come first: it returns the viewport id used by the stream
            // connection below and fills videoData through the out parameter.
            viewportId = videoMonitorModel.Model.RegisterSource(cameraAdapter, previewSize, out var videoData, true);

            // The display stream is attached to the viewport just registered, with the requested
            // stream params and transform flag.
            videoMonitorModel.Model.ConnectToDisplayStream(viewportId, streamParams, showCameraTransform);

            // The same transform flag is also stored on the video data that the frame will wrap.
            videoData.ShowCameraTransform = showCameraTransform;

            // The frame is built over the registered video data, so it shows the viewport returned
            // in viewportId; the watermark renderer may be null.
            var videoFrame = ControlsFactory.CreateVideoFrame(string.Empty, videoData, watermarkRenderer);

            // The frame starts marked as linked to its source with no content received yet, and is
            // returned in that state.
            videoFrame.IsVideoSourceLinked = true;
            videoFrame.IsContentReceived = false;

            return videoFrame;
        }

        #endregion Methods
    }
}
