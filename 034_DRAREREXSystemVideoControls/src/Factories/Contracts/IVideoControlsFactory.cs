using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Creates the video controls; declared nowhere in the first commit, written from its callers
    /// (the video monitor view and 128's VideoControlsFactory). Members the other callers use are
    /// added as their files come in.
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

        ITelemetryPanel CreateFakeTelemetryPanel();

        IFolderSelectorView CreateFolderSelectorView(bool isTopPanel);
    }
}
