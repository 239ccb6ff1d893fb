/*
 * Text-only camera status view. SetInfo passes the camera's common state severity, full text and
 * tooltip entries to the base class's SetStatusInfo, which handles their display.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class CameraStatusViewText : BaseStatusViewText, ICameraStatusView
    {
        public CameraStatusViewText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
        }

        public void SetInfo(ICameraStatusInfoObject info)
        {
            SetStatusInfo(info.CommonStateSeverity, info.FullTextViewInfo, info.ToolTipInfos);
        }
    }
}
