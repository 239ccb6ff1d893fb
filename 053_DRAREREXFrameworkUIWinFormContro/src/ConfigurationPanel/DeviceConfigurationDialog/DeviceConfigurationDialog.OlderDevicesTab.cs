using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    /// <summary>
    /// What the older devices tab's view tuners and controllers (111 Devices/ViewTuner) ask of the dialog: the
    /// speaker panel, made the first time it is asked for, the device-node panel and the availability of the shown panel's controls.
    /// </summary>
    public partial class DeviceConfigurationDialog
    {
        private SpeakerControl _speakerControl;

        public ISpeakerControl SpeakerControl
        {
            get
            {
                if (_speakerControl == null)
                {
                    _speakerControl = new SpeakerControl();
                    _speakerControl.Visible = false;
                    _speakerControl.Dock = DockStyle.Fill;
                    _gridControls.Add(_speakerControl);
                    MainPanel.Controls.Add(_speakerControl);
                    if (BaseStyle != null)
                        _speakerControl.BaseStyle = BaseStyle;
                    if (Style != null)
                        _speakerControl.Style = Style;
                    AssignPropertyGridSite(string.Empty, _speakerControl.Grid);
                }
                return _speakerControl;
            }
        }

        /// <summary>
        /// The dialog has no buttons to add a host by a typed name or to cancel adding a found one: neither is raised.
        /// </summary>
        public event System.EventHandler<DRAREREX.Framework.Utility.DataEventArgs<string>> AddUndiscoveryHostToDomainRequest { add { } remove { } }

        public event System.EventHandler CancelAddingHostToDomainRequested { add { } remove { } }

        public IDeviceNodeControl DeviceNodeControl
        {
            get { return _deviceNodeControl; }
        }

        /// <summary>
        /// The shown panel's property grid: shown or hidden, enabled or not, with the object to edit.
        /// </summary>
        public void UpdateControlsAvailability(ControlsAvailabilityParameterObject controlsAvailability)
        {
            var gridControl = _selectedControl as GridControl;
            if (gridControl == null)
                return;
            gridControl.GridVisible = controlsAvailability.PropertiesGroupBoxVisible;
            gridControl.GridEnabled = controlsAvailability.PropertiesGridEnable;
            gridControl.UpdateGrid(controlsAvailability.PropertiesGridSelectedObject as IBaseObjectDescriptor);
        }
    }
}
