/*
 * Shows a camera's status as a small status button on the left, with the name label and a status
 * text to its right. SetInfo gives the info to the button and to the base class. It then dims both
 * the button and the status text when the camera's status is not enabled.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class CameraStatusViewImageAndText : BaseStatusViewImageAndText, ICameraStatusView
    {
        public const string CAMERA_STATUS_BUTTON_SKIN_ID = "STY42651FG53-2544-G412-N435D-X9TN72W11544M";
        private readonly ICameraStatusButton _statusButton;

        public CameraStatusViewImageAndText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
            _statusButton = factory.CreateCameraStatusButton(CAMERA_STATUS_BUTTON_SKIN_ID);
            _statusButton.IsEnabled = false;
            Controls.Add(_statusButton);
            setAppearance();
        }
        public void SetInfo(ICameraStatusInfoObject info)
        {
            _statusButton.InfoObject = info;
            SetBaseStatusInfo(info.DisplayName, info.ToolTipInfo);

            // An enabled status gives full opacity, 255. A disabled one gives 128, about half, so
            // both controls look faded.
            var opacityForInvisible = info.StatusInfo.IsEnabled ? byte.MaxValue : 128;

            // The chained assignment gives the button and the status text the same alpha.
            _statusButton.BackgroundAlpha = TextStatus.BackgroundAlpha = (byte)opacityForInvisible;
        }

        private void setAppearance()
        {
            SpringLayout.SetConstraint(Edge.Left, _statusButton, 7, Edge.Left, this);
            // Both of the button's side edges are measured from the view's left edge, which fixes
            // its width at 82 - 7 = 75 units.
            SpringLayout.SetConstraint(Edge.Right, _statusButton, 82, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Top, _statusButton, 4, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, NameLabel, 0, Edge.Right, _statusButton);
            SpringLayout.SetConstraint(Edge.Right, NameLabel, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, NameLabel, 4, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, TextStatus, 0, Edge.Right, _statusButton);
            SpringLayout.SetConstraint(Edge.Right, TextStatus, 0, Edge.Right, this);
            // The status text starts 4 units below the name label and stretches down to the view's
            // bottom.
            SpringLayout.SetConstraint(Edge.Top, TextStatus, 4, Edge.Bottom, NameLabel);
            SpringLayout.SetConstraint(Edge.Bottom, TextStatus, 0, Edge.Bottom, this);
        }
    }
}
