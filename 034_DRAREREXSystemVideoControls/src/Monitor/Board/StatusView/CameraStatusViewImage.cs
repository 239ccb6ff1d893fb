/*
 * Shows a camera's status as one large status button centered above a name label. The constructor
 * builds the button from a fixed skin id, adds it to the inherited control set and sets the
 * layout. SetInfo later gives the camera info to the button and passes its display name and
 * tooltip to the base class.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class CameraStatusViewImage : BaseStatusViewImage, ICameraStatusView
    {
        public const string BIG_CAMERA_STATUS_BUTTON_SKIN_ID = "043B5360-DB2E-4BC9-9243-8397F9CCF240";
        private readonly ICameraStatusButton _statusButton;
        public CameraStatusViewImage(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
            _statusButton = factory.CreateBigCameraStatusButton(BIG_CAMERA_STATUS_BUTTON_SKIN_ID);
            // The button is created disabled, and nothing in this class enables it again.
            _statusButton.IsEnabled = false;
            Controls.Add(_statusButton);
            setAppearance();
        }

        public void SetInfo(ICameraStatusInfoObject info)
        {
            _statusButton.InfoObject = info;
            SetBaseStatusInfo(info.DisplayName, info.ToolTipInfo);
        }

        private void setAppearance()
        {
            // The button is centered horizontally, 10 units below the view's top. The name label
            // spans the full width, from the button's bottom to 10 units above the view's bottom.
            SpringLayout.SetConstraint(Edge.HorizontalCenter, _statusButton, 0, Edge.HorizontalCenter, this);
            SpringLayout.SetConstraint(Edge.Top, _statusButton, 10, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Top, NameLabel, 0, Edge.Bottom, _statusButton);
            SpringLayout.SetConstraint(Edge.Bottom, NameLabel, -10, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Left, NameLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, NameLabel, 0, Edge.Right, this);
        }
    }
}
