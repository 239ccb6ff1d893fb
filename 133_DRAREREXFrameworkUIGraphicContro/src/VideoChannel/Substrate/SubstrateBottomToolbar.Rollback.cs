using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// The play control and alert text of the older alert substrate's rollback toolbar (AlertSubstrate):
    /// made on first use, after the alert buttons; the running client's toolbars ask for neither.
    /// </summary>
    public partial class SubstrateBottomToolbar
    {
        private IPlayControl _playControl;
        private ILabel _alertInfoLabel;

        public event DataEventHandler<PlaySpeed> PlaySpeedChanged;

        public IPlayControl PlayControl
        {
            get
            {
                if (_playControl == null)
                {
                    _playControl = _factory.CreatePlayControl(PLAY_CONTROL_SKIN_ID);
                    _playControl.PlaySpeedChanging += playControl_PlaySpeedChanging;
                    Controls.Add(_playControl);
                    _layout.SetConstraint(Edge.Left, _playControl, _margin, Edge.Right, _escalateButton);
                    _layout.SetConstraint(Edge.Top, _playControl, 0, Edge.Top, this);
                }
                return _playControl;
            }
        }

        public void SetAlertInfoText(string text)
        {
            if (_alertInfoLabel == null)
            {
                _alertInfoLabel = _factory.CreateLabel(ALERT_INFO_LABEL_SKIN_ID);
                Controls.Add(_alertInfoLabel);
                _layout.SetConstraint(Edge.Left, _alertInfoLabel, _margin, Edge.Right, PlayControl);
                _layout.SetConstraint(Edge.Top, _alertInfoLabel, 0, Edge.Top, this);
            }
            _alertInfoLabel.Text = text;
        }

        private void playControl_PlaySpeedChanging(object sender, global::System.EventArgs e)
        {
            CallHelper.Call(PlaySpeedChanged, this, _playControl.PlaySpeed);
        }
    }
}
