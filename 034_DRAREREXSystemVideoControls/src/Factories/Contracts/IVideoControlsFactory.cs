using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Creates the video controls; declared nowhere in the first commit, written from its callers
    /// (the video monitor view, 128's VideoControlsFactory and board builders, 119, 046, 111).
    /// </summary>
    public interface IVideoControlsFactory
    {
        IUIControlsFactory ControlsFactory { get; }

        IChannelContainer CreateChannelContainer(ISubstrate substrate);

        IMapView CreateMapView();

        IBoardContainer CreateBoardContainer(string containerSkiId, string nameLabelSkinId);

        IBaseBoard CreateBaseBoard();

        IBaseBoardEditor CreateBaseBoardEditor();

        IStatusBoard CreateStatusBoard(string skinId);

        IStatusBoardEditor CreateStatusBoardEditor();

        IHostStatusView CreateHostStatusViewText();

        IHostStatusView CreateHostStatusViewImageAndText();

        IHostStatusView CreateHostStatusViewImage();

        ICameraStatusView CreateCameraStatusViewText();

        ICameraStatusView CreateCameraStatusViewImageAndText();

        ICameraStatusView CreateCameraStatusViewImage();

        IVideoFrame PreparePreviewForCamera(ICameraAdapter cameraAdapter, IVideoMonitorModelProxy videoMonitorModel, Size previewSize,
            VideoStreamParams streamParams, bool showCameraTransform, out int viewportId);

        IVideoFrame PreparePreviewForCamera(ICameraAdapter cameraAdapter, IVideoMonitorModelProxy videoMonitorModel, Size previewSize,
            VideoStreamParams streamParams, bool showCameraTransform,
            DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer.IWatermarkRenderer watermarkRenderer, out int viewportId);

        ITelemetryPanel CreateFakeTelemetryPanel();

        IFolderSelectorView CreateFolderSelectorView(bool isTopPanel);

        // The older call shapes of 172's LayoutingPanel: a camera selector and the top panel's folder selector,
        // inert or disabled where the user's rights do not allow them.

        DRAREREX.System.Video.Contracts.Controls.CameraSelector.ICameraSelectorView CreateCameraSelectorView(string skinId, bool disableByLicense);

        IFolderSelectorView CreateFolderSelectorView(bool createVirtualGroupItem, bool disableByLicense);

        // The rest of what 128's VideoControlsFactory makes and its callers (128's board builders, 119's
        // board controllers, 046's form builder and alert panel extender) ask for.

        IVideoMonitorView CreateVideoMonitorView(IUIOptions uiOptions);

        IMapLoadingView CreateMapLoadingView();

        IAlertPanel CreateAlertPanel(string skinId);

        IAlarmView CreateAlarmView(IAlarmInfo alarm, bool onReviewLayout, bool isBlink);

        IEventView CreateEventView(ISystemEvent eventValue, BoardViewState viewState);

        IAlarmBoard CreateAlarmBoard(string skinId);

        IAlarmBoardEditor CreateAlarmBoardEditor();

        IEventBoard CreateEventBoard(string skinId);

        IEventBoardEditor CreateEventBoardEditor();

        IMessageBoard CreateMessageBoard(IVideoMonitorModelProxy model);

        IMessageBoardEditor CreateMessageBoardEditor();

        IWebBoard CreateWebBoard(WebEngine engine);

        IWebBoardEditor CreateWebBoardEditor();

        ICounterBoard CreateCounterBoard();

        ICounterBoardEditor CreateCounterBoardEditor();
    }
}
