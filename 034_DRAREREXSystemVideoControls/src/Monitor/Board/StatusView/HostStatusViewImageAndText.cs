/*
 * Shows a host's status as a small status button on the left, with the name label and a status
 * text beside it. Unlike the camera variant, the InfoObject setter fills the labels and tooltip
 * itself rather than calling the base helper. It also dims the button and the text when the host
 * is absent.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class HostStatusViewImageAndText : BaseStatusViewImageAndText, IHostStatusView
    {
        public const string HOST_STATUS_BUTTON_SKIN_ID = "2LK25N51-G412-JH124-3465H-K6W544ND87GS9";
        private readonly IHostStatusButton _statusButton;
        private IHostStatusInfoObject _infoObject;

        public IHostStatusInfoObject InfoObject
        {
            get
            {
                return _infoObject;
            }
            set
            {
                // Setting the same instance again skips the whole refresh below.
                if (value == _infoObject)
                    return;

                _infoObject = value;

                // The tooltip string serves both as the status text and as the tooltip body. The
                // display name serves as both the label and the tooltip title.
                var fullTextViewInfo = InfoObject.ToolTipInfo;

                _statusButton.InfoObject = InfoObject;
                TextStatus.Text = fullTextViewInfo;
                NameLabel.Text = InfoObject.DisplayName;
                ToolTipInfo.Title = InfoObject.DisplayName;
                ToolTipInfo.Text = fullTextViewInfo;

                // An absent host gets alpha 128, about half of the full 255, and this value is
                // applied to both the button and the status text.
                var opacityForInvisible = InfoObject.IsAbsent ? 128 : 255;

                _statusButton.BackgroundAlpha = TextStatus.BackgroundAlpha = (byte)opacityForInvisible;
            }
        }

        public HostStatusViewImageAndText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
            _statusButton = factory.CreateHostStatusButton(HOST_STATUS_BUTTON_SKIN_ID);
            _statusButton.IsEnabled = false;
            Controls.Add(_statusButton);
            setAppearance();
        }

        private void setAppearance()
        {
            SpringLayout.SetConstraint(Edge.Left, _statusButton, 7, Edge.Left, this);
            // The button spans from 7 to 82 units off the left edge, a fixed 75-unit width. The
            // name label starts 8 units from the top here, compared with 4 in the camera view.
            SpringLayout.SetConstraint(Edge.Right, _statusButton, 82, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Top, _statusButton, 4, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, NameLabel, 0, Edge.Right, _statusButton);
            SpringLayout.SetConstraint(Edge.Right, NameLabel, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, NameLabel, 8, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Left, TextStatus, 0, Edge.Right, _statusButton);
            SpringLayout.SetConstraint(Edge.Right, TextStatus, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, TextStatus, 4, Edge.Bottom, NameLabel);
            SpringLayout.SetConstraint(Edge.Bottom, TextStatus, 0, Edge.Bottom, this);
        }
    }
}
