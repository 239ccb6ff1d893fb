/*
 * Shows and edits the settings of an AXIS network camera, and lists the devices the manager knows
 * about. ConfigToWindow copies an AxisConfig into the controls. WindowToConfig builds a new
 * AxisConfig from them and adds the matching offers. The discovered-device grid is filled from
 * _discovered, and row i always comes from _discovered[i]. UpdateDiscoveredSelection marks the
 * grid row that matches the entered address and returns its index, which selects the device
 * properties given to the video property sheet. The shared _internalUpdate flag stops
 * address_Change and identifiedBy_CheckedChanged from reacting while code, not the user, writes
 * the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ConfiguratorInterface;
using System.Collections;
using garvito.ru.Discovery;

namespace MMSS_CONF_GUI
{
    public partial class Axis : BasicBSConfigurator<AxisConfig>
    {
        private IManager _manager;
        private string _uid;
        private DeviceDiscovery _deviceDiscovery;
        /// <summary>
        /// Property sets from the last trader query; an empty array if that query threw.
        /// </summary>
        private IDictionary<string, object>[] _discovered;
        /// <summary>
        /// While true, address_Change and identifiedBy_CheckedChanged return at once, so the other
        /// identifier field is not cleared and no change is raised.
        /// </summary>
        private bool _internalUpdate = false;

        public Axis():
            this(null, "")
        {
        }

        /// <summary>
        /// The parameterless constructor passes a null manager; without a manager, or in design
        /// mode, setup stops before the manager is used.
        /// </summary>
        public Axis(IManager manager, string uid)
        {
            _manager = manager;
            _uid = uid;
            InitializeComponent();
            // On this early return, _deviceDiscovery and _discovered stay null and the grid stays
            // empty.
            if(DesignMode || manager == null) return;
            // Column 0 is the "selected" image column; every row starts with the blank icon until
            // a match is marked.
            DataGridViewImageColumn column = (DataGridViewImageColumn)discoveredDevices.Columns[0];
            column.ValuesAreIcons = true;
            column.Icon = MMSS_CONF_GUI.Properties.Resources.blank;
            // These bindings keep login and password enabled only while the authentication box is
            // checked.
            editLogin.DataBindings.Add("Enabled", checkAuthentication, "Checked");
            editPassword.DataBindings.Add("Enabled", checkAuthentication, "Checked");
            _deviceDiscovery = (DeviceDiscovery)manager.ResolveObject("Discovery/Discovery");
            eventChannelCtrl.InitNameConverter(uid);
            eventChannelCtrl.Services = manager.FindObjects(
                "EventConsumer",
                "expandable or 'IDL:garvito.ru/Equipment/IOEvent:1.0' in event_types");
            QueryTraderFillDiscoveredGrid();
        }

        private void QueryTraderFillDiscoveredGrid()
        {
            try {
                // Any failure of the query leaves zero discovered devices rather than throwing out
                // of the constructor or the Discover button.
                _discovered = _manager.FindObjectsProperties("AXIS_IP_MMSS_Device", "", null);
            } catch {
                _discovered = new IDictionary<string, object>[0];
            }
            // The rows are cleared before refilling, so that grid row indices line up with indices
            // in _discovered.
            discoveredDevices.Rows.Clear();
            foreach (IDictionary<string, object> offer in _discovered) {
                // The cast needs each offer to be a Dictionary, and a missing key throws; "??
                // \"\"" only covers keys that hold null.
                Dictionary<string, object> propsList = (Dictionary<string, object>)offer;
                int index = discoveredDevices.Rows.Add();
                discoveredDevices["selected", index].Value = MMSS_CONF_GUI.Properties.Resources.blank;
                discoveredDevices["model", index].Value = (string)propsList["model"] ?? "";
                discoveredDevices["ipAddress", index].Value = (string)propsList["ip_address"] ?? "";
                discoveredDevices["macAddress", index].Value = (string)propsList["mac_address"] ?? "";
            }
        }

        private void OnChange(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        protected override void ConfigToWindow(AxisConfig conf)
        {
            // Set first, so the text and radio events raised below do not clear fields or
            // recompute the selection partway through.
            _internalUpdate = true;

            editMacAddress.Text = conf.macAddress;
            // The config stores "-" for an empty value, so "-" is shown as an empty box;
            // WindowToConfig maps it back.
            if (editMacAddress.Text == "-") editMacAddress.Text = "";
            editIpAddress.Text = conf.ipAddress;
            if (editIpAddress.Text == "-") editIpAddress.Text = "";
            editPort.Text = conf.port.ToString();
            // For any other identifiedBy value, neither radio is changed by this code.
            if (conf.identifiedBy == "mac_address") radioMacAddress.Checked = true;
            if (conf.identifiedBy == "ip_address") radioIpAddress.Checked = true;
            editMacAddress.Enabled = radioMacAddress.Checked;
            editIpAddress.Enabled = editPort.Enabled = radioIpAddress.Checked;

            checkRetranslate.Checked = conf.retranslate != 0;

            checkAuthentication.Checked = conf.authentication.secure_access != 0;
            editLogin.Text = conf.authentication.login == "-" ? "" : conf.authentication.login;
            editPassword.Text = conf.authentication.password == "-" ? "" : conf.authentication.password;
            // A failure here is ignored and the current selection stays.
            try
            {
                eventChannelCtrl.SelectedServiceId = conf.eventChannel;
            }
            catch {
            }
            // The flag is cleared before the selection is computed, because that step needs the
            // final field values.
            _internalUpdate = false;

            int discoveredIndex = UpdateDiscoveredSelection();
            // Only the first video channel is edited; an empty list gets a default VideoConfig. A
            // discovered index of -1 passes null for device properties.
            gridVideo.SelectedObject = new VideoChannelProperties(0,
                conf.video.Data.Count > 0 ? conf.video.Data[0] : new VideoConfig(),
                conf.enablePTZ > 0,
                conf.patrolMode > 0,
                conf.patrolTimeout,
                discoveredIndex >= 0 ? _discovered[discoveredIndex] : null,
                OnChange
            );
        }

        protected override AxisConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
        {
            AxisConfig ret = new AxisConfig();

            if (radioMacAddress.Checked)
                ret.identifiedBy = "mac_address";
            else if (radioIpAddress.Checked)
                ret.identifiedBy = "ip_address";
            else
                ret.identifiedBy = "-";
            ret.macAddress = editMacAddress.Text;
            if (ret.macAddress == "") ret.macAddress = "-";
            ret.ipAddress = editIpAddress.Text;
            if (ret.ipAddress == "") ret.ipAddress = "-";
            // A port that is empty or not an unsigned number becomes 80; for example "abc" or "-1"
            // gives 80.
            if (!uint.TryParse(editPort.Text, out ret.port))
                ret.port = 80;

            ret.authentication.secure_access = checkAuthentication.Checked ? 1 : 0;
            ret.authentication.login = editLogin.Text;
            if (ret.authentication.login == "") ret.authentication.login = "-";
            ret.authentication.password = editPassword.Text;
            if (ret.authentication.password == "") ret.authentication.password = "-";

            ret.retranslate = checkRetranslate.Checked ? 1 : 0;
            ret.eventChannel = eventChannelCtrl.SelectedServiceId;

            ret.video.Data.Clear();
            // The video and PTZ settings are read from the property sheet, so
            // gridVideo.SelectedObject must already be set by ConfigToWindow.
            ret.video.Data[0] = ((VideoChannelProperties)gridVideo.SelectedObject).Config;
            ret.enablePTZ = ((VideoChannelProperties)gridVideo.SelectedObject).EnablePTZ ? 1 : 0;
            ret.patrolMode = ((VideoChannelProperties)gridVideo.SelectedObject).PatrolMode ? 1 : 0;
            ret.patrolTimeout = ((VideoChannelProperties)gridVideo.SelectedObject).PatrolTimeout;

            // One video source offer is always added. With PTZ on, a telemetry offer and a
            // tour-state offer are added as well; the tour-state offer gets the event channel name
            // with its access point replaced by "EventSupplier".
            offers.Add(new Offers.VideoSource("video0", "video/*", true, string.Empty));
            if (ret.enablePTZ > 0) {
                Offers.TelemetryControl telemetry = new Offers.TelemetryControl();
                offers.Add(telemetry);
                offers.Add(new Offers.PtzTourStateControl(
                    "telemetry",
                    ret.patrolMode > 0,
                    garvito.ngp.Common.ObjectName.Parse(ret.eventChannel).ReplaceAccessPoint("EventSupplier").ToString(),
                    OfferBase.ConstructAccessPoint(telemetry, _uid)
                ));
            }
            
            return ret;
        }

        private void secureCheck_CheckedChanged(object sender, EventArgs e)
        {
            // This repeats the effect of the data bindings and also marks the config as changed.
            editLogin.Enabled = editPassword.Enabled = checkAuthentication.Checked;
            RaiseConfigChanged(true);
        }

        private void dataGrid_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The double-clicked cell is not used: the single selected row decides which device is
            // copied.
            if (discoveredDevices.SelectedRows.Count != 1) return;
            int discoveredIndex = discoveredDevices.SelectedRows[0].Index;
            if(discoveredIndex < 0) return;
            // The flag keeps address_Change from clearing the IP when the MAC is written, and the
            // reverse; the port is always reset to 80.
            _internalUpdate = true;
            editMacAddress.Text = (string)discoveredDevices["macAddress", discoveredIndex].Value;
            editIpAddress.Text = (string)discoveredDevices["ipAddress", discoveredIndex].Value;
            editPort.Text = "80";
            _internalUpdate = false;
            RaiseConfigChanged(true);
            UpdateDiscoveredSelectionAndMediaSheets();
        }

        /// <summary>
        /// Only the radio that is checked picks the compared column, MAC or IP. Every matching row
        /// gets the selected icon, and the others get the blank icon. The return value is the last
        /// matching index in _discovered, or -1. For example, with two rows that share the entered
        /// MAC, both are marked and the higher index is returned. If neither radio is checked, the
        /// icons are left alone and -1 is returned.
        /// </summary>
        private int UpdateDiscoveredSelection()
        {
            int discoveredIndex = -1;
            if (radioMacAddress.Checked)
            {
                for (int i = 0; i < discoveredDevices.Rows.Count; i++)
                    if ((string)discoveredDevices["macAddress", i].Value == editMacAddress.Text)
                    {
                        discoveredDevices[0, i].Value = MMSS_CONF_GUI.Properties.Resources.selected;
                        for (int j = 0; j < _discovered.Length; j++)
                            if ((string)_discovered[j]["mac_address"] == editMacAddress.Text)
                                discoveredIndex = j;
                    }
                    else
                        discoveredDevices[0, i].Value = MMSS_CONF_GUI.Properties.Resources.blank;
            }
            if (radioIpAddress.Checked)
            {
                for (int i = 0; i < discoveredDevices.Rows.Count; i++)
                    if ((string)discoveredDevices["ipAddress", i].Value == editIpAddress.Text)
                    {
                        discoveredDevices[0, i].Value = MMSS_CONF_GUI.Properties.Resources.selected;
                        for (int j = 0; j < _discovered.Length; j++)
                            if ((string)_discovered[j]["ip_address"] == editIpAddress.Text)
                                discoveredIndex = j;
                    }
                    else
                        discoveredDevices[0, i].Value = MMSS_CONF_GUI.Properties.Resources.blank;
            }
            return discoveredIndex;
        }

        /// <summary>
        /// This runs for both the radio being unchecked and the one being checked, so a switch runs
        /// it twice.
        /// </summary>
        private void identifiedBy_CheckedChanged(object sender, EventArgs e)
        {
            if (_internalUpdate)
                return;
            // Only the field set of the chosen method stays editable.
            editMacAddress.Enabled = radioMacAddress.Checked;
            editIpAddress.Enabled = editPort.Enabled = radioIpAddress.Checked;
            RaiseConfigChanged(true);
            UpdateDiscoveredSelectionAndMediaSheets();
        }

        private void UpdateDiscoveredSelectionAndMediaSheets()
        {
            int discoveredIndex = UpdateDiscoveredSelection();
            // The sheet is rebuilt with its current video, PTZ and patrol values; only the device
            // properties change. This needs a VideoChannelProperties to be already set.
            VideoConfig oldConfig = ((VideoChannelProperties)gridVideo.SelectedObject).Config;
            gridVideo.SelectedObject = new VideoChannelProperties(0,
                oldConfig,
                ((VideoChannelProperties)gridVideo.SelectedObject).EnablePTZ,
                ((VideoChannelProperties)gridVideo.SelectedObject).PatrolMode,
                ((VideoChannelProperties)gridVideo.SelectedObject).PatrolTimeout,
                discoveredIndex >= 0 ? _discovered[discoveredIndex] : null,
                OnChange
            );
        }

        private void buttonDiscover_Click(object sender, EventArgs e)
        {
            try {
                // Errors from discovery are ignored; the grid is read again from the manager in
                // any case.
                _deviceDiscovery.Discover("AXIS_IP_MMSS_Device");
            }
            catch {
            }
            QueryTraderFillDiscoveredGrid();
            UpdateDiscoveredSelectionAndMediaSheets();
        }

        private void address_Change(object sender, EventArgs e)
        {
            if (_internalUpdate) return;
            // Editing one identifier empties the other. In MAC mode the IP and port are cleared;
            // in IP mode the MAC is cleared.
            if (radioMacAddress.Checked)
            {
                editIpAddress.Text = "";
                editPort.Text = "";
            }
            if(radioIpAddress.Checked) 
                editMacAddress.Text = "";
            RaiseConfigChanged(true);
            UpdateDiscoveredSelectionAndMediaSheets();
        }
    }

    /// <summary>
    /// Login data stored as XML. A secure_access of 1 means authentication is on, and "-" marks an
    /// empty login or password.
    /// </summary>
    public class AuthenticationConfig
    {
        [System.Xml.Serialization.XmlElement("secure_access")]
        public int secure_access = 0;
        [System.Xml.Serialization.XmlElement("login")]
        public string login = "-";
        [System.Xml.Serialization.XmlElement("password")]
        public string password = "-";

        public AuthenticationConfig()
        {
        }

    }   
}
