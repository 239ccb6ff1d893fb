/*
 * Shows a host's status as a large status button centered above a name label, laid out like the
 * camera image view. Data enters through the InfoObject property. Setting a new object stores it,
 * hands it to the button and passes its display name and tooltip to the base class.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class HostStatusViewImage : BaseStatusViewImage, IHostStatusView
    {
        public const string BIG_HOST_STATUS_BUTTON_SKIN_ID = "1B5BD732-D413-4276-9FE4-E15DF7260543";
        private readonly IHostStatusButton _statusButton;
        private IHostStatusInfoObject _infoObject;

        public HostStatusViewImage(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
            _statusButton = factory.CreateBigHostStatusButton(BIG_HOST_STATUS_BUTTON_SKIN_ID);
            // The button is created disabled, and nothing in this class enables it again.
            _statusButton.IsEnabled = false;
            Controls.Add(_statusButton);
            setAppearance();
        }

        public IHostStatusInfoObject InfoObject
        {
            get
            {
                return _infoObject;
            }
            set
            {
                // Assigning the instance already held returns early. So the button and labels are
                // refreshed only when a different object is set, and changes made inside the same
                // object are not picked up through this setter.
                if (value == _infoObject)
                    return;

                _infoObject = value;
                _statusButton.InfoObject = InfoObject;
                SetBaseStatusInfo(InfoObject.DisplayName, InfoObject.ToolTipInfo);
            }
        }

        private void setAppearance()
        {
            // The button is centered 10 units below the top. The name label fills the width
            // between the button and 10 units above the bottom.
            SpringLayout.SetConstraint(Edge.HorizontalCenter, _statusButton, 0, Edge.HorizontalCenter, this);
            SpringLayout.SetConstraint(Edge.Top, _statusButton, 10, Edge.Top, this);

            SpringLayout.SetConstraint(Edge.Top, NameLabel, 0, Edge.Bottom, _statusButton);
            SpringLayout.SetConstraint(Edge.Bottom, NameLabel, -10, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Left, NameLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, NameLabel, 0, Edge.Right, this);
        }
    }
}
